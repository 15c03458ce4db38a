// A stand-in for SharePoint, which can't run here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint
{
    public abstract class SPFeatureReceiver
    {
        public abstract void FeatureActivated(SPFeatureReceiverProperties properties);
        public abstract void FeatureDeactivating(SPFeatureReceiverProperties properties);
        public abstract void FeatureInstalled(SPFeatureReceiverProperties properties);
        public abstract void FeatureUninstalling(SPFeatureReceiverProperties properties);
    }

    public class SPFeatureReceiverProperties { public SPFeature Feature; }

    public class SPFeature { public object Parent; }

    public class SPException : Exception { }

    public class SPFolder { public Dictionary<string, SPFile> Files; }

    public class SPFile
    {
        private readonly string path, web;
        public SPFile(string path, string web) { this.path = path; this.web = web; }
        public void CopyTo(string url, bool overwrite) => File.Copy(path, web + url, overwrite);
    }

    public class SPWeb
    {
        private readonly string root;
        private Action pending;

        public SPWeb(string root) => this.root = root + "/";

        public Dictionary<string, SPFolder> Folders => Directory.GetDirectories(root).ToDictionary(Path.GetFileName, folder => new SPFolder { Files = Directory.GetFiles(folder).ToDictionary(Path.GetFileName, file => new SPFile(file, root)) });

        public void CustomizeCss(string name) => pending += () => File.Copy(root + "_layouts/1033/styles/" + name, root + "_styles/" + name, true);

        public void RevertCss(string name) => pending += () => File.Delete(root + "_styles/" + name);

        public void Update() { pending?.Invoke(); pending = null; }
    }
}

public static class Host
{
    public static void Main(string[] args)
    {
        string dir = AppContext.BaseDirectory;
        XElement feature = XElement.Load(dir + "feature.xml");
        var receiver = (SPFeatureReceiver)Activator.CreateInstance((string)feature.Attribute("ReceiverAssembly"), (string)feature.Attribute("ReceiverClass")).Unwrap();
        var properties = new SPFeatureReceiverProperties { Feature = new SPFeature { Parent = new SPWeb(args[1]) } };
        switch (args[0])
        {
            case "install": receiver.FeatureInstalled(properties); break;
            case "activate":
                // Before FeatureActivated, this stub copies each File listed in the element
                // manifests into the web, taking its source from the feature folder by the File's
                // Url and ignoring any Path attribute, which SharePoint reads as the file's source
                // location.
                foreach (XElement file in feature.Descendants("ElementManifest").SelectMany(manifest => XElement.Load(dir + (string)manifest.Attribute("Location")).Descendants("File")))
                    File.Copy(dir + (string)file.Attribute("Url"), Path.Combine(args[1], (string)file.Parent.Attribute("Url"), (string)file.Attribute("Url")), true);
                receiver.FeatureActivated(properties);
                break;
            case "deactivate": receiver.FeatureDeactivating(properties); break;
            case "uninstall": receiver.FeatureUninstalling(properties); break;
        }
    }
}
