// Stand-in for OpenOffice's CLI-UNO assemblies (cli_basetypes, cli_uretypes, cli_oootypes, cli_ure,
// cli_cppuhelper), which ship only with OpenOffice's Windows SDK. It holds only what
// frmMain.PDFConversionOO calls; the office's work is done by Debian's LibreOffice (Soffice.cs).
using System;
using System.IO;

namespace uno
{
    public struct Any
    {
        private object value;

        public Any(object value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }

        public void setValue(Type type, object value)
        {
            this.value = value;
        }
    }
}

namespace uno.util
{
    public static class Bootstrap
    {
        public static unoidl.com.sun.star.uno.XComponentContext bootstrap()
        {
            return new ServiceManager();
        }

        // The component context of the stand-in office, which is its own service manager.
        private class ServiceManager : unoidl.com.sun.star.uno.XComponentContext, unoidl.com.sun.star.lang.XMultiServiceFactory
        {
            public unoidl.com.sun.star.lang.XMultiServiceFactory getServiceManager()
            {
                return this;
            }

            // As in UNO, a service that the office doesn't have gives null.
            public object createInstance(string serviceName)
            {
                return (serviceName == "com.sun.star.frame.Desktop") ? new Desktop() : null;
            }
        }
    }

    internal class Desktop : unoidl.com.sun.star.frame.XComponentLoader, unoidl.com.sun.star.frame.XDesktop
    {
        public unoidl.com.sun.star.lang.XComponent loadComponentFromURL(string url, string targetFrameName,
            int searchFlags, unoidl.com.sun.star.beans.PropertyValue[] arguments)
        {
            string path = Document.PathOf(url);
            if (!File.Exists(path))
                throw new FileNotFoundException("Source file could not be loaded: " + url, path);
            return new Document(path);
        }

        public bool terminate()
        {
            return true;
        }
    }

    internal class Document : unoidl.com.sun.star.lang.XComponent, unoidl.com.sun.star.frame.XStorable
    {
        private readonly string path;

        internal Document(string path)
        {
            this.path = path;
        }

        // A file URL's path is the file's: "file:///a.docx" is "/a.docx", and "file:////tmp/a.docx"
        // is "//tmp/a.docx", which is "/tmp/a.docx" in full.
        internal static string PathOf(string url)
        {
            return Path.GetFullPath(url.Substring("file://".Length));
        }

        public void storeToURL(string url, unoidl.com.sun.star.beans.PropertyValue[] arguments)
        {
            string filter = null;
            foreach (unoidl.com.sun.star.beans.PropertyValue property in arguments)
            {
                if (property.Name == "FilterName")
                    filter = (string)property.Value.Value;
            }
            Soffice.ConvertToPdf(path, "pdf:" + filter, PathOf(url));
        }

        public void dispose()
        {
        }
    }
}

namespace unoidl.com.sun.star.uno
{
    public interface XComponentContext
    {
        unoidl.com.sun.star.lang.XMultiServiceFactory getServiceManager();
    }
}

namespace unoidl.com.sun.star.lang
{
    public interface XMultiServiceFactory
    {
        object createInstance(string serviceName);
    }

    public interface XComponent
    {
        void dispose();
    }
}

namespace unoidl.com.sun.star.frame
{
    public interface XComponentLoader
    {
        unoidl.com.sun.star.lang.XComponent loadComponentFromURL(string url, string targetFrameName,
            int searchFlags, unoidl.com.sun.star.beans.PropertyValue[] arguments);
    }

    public interface XStorable
    {
        void storeToURL(string url, unoidl.com.sun.star.beans.PropertyValue[] arguments);
    }

    public interface XDesktop
    {
        bool terminate();
    }
}

namespace unoidl.com.sun.star.beans
{
    public class PropertyValue
    {
        public string Name;
        public global::uno.Any Value;
    }
}
