/*
 * Holds a viewer session's saved state and converts it to and from XML: the main window's position
 * and size, a screen size, the shared settings and the DataPackage entries for open windows. While
 * a MainForm is attached, Location and Size read and write that window directly, so saving records
 * where it currently sits. Add and Remove fill and clear array slots in place, so the array can
 * contain null gaps. Deserialize returns null after reporting a failed load.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.UV.Utility;

namespace GARRETRA.UniViewer
{
	/// <summary>
    /// Class for workspace serialization
	/// </summary>
    [XmlInclude(typeof(DataPackage))]
    [XmlInclude(typeof(AppState))]
    [Serializable]
	public class Workspace
    {
        /// <summary>
        /// Number of slots the package array gets when it is first created.
        /// </summary>
        private const int _pInc=10;
        /// <summary>
        /// These backing fields are private, so XmlSerializer sees them only through the public
        /// ScreenRes, Location and Size properties.
        /// </summary>
        private Size _screenRes;
	    private Point _location;
    	private Size _size;

        [XmlIgnore]
        private MainForm    _form;
		[XmlArray]
		public DataPackage[] Packages;

        /// <summary>
        /// Count of added minus removed packages; it is not written to XML, so it starts at zero in
        /// a loaded workspace.
        /// </summary>
        [XmlIgnore]
        private int         _pCount;

        /// <summary>
        /// Default ctor: implies no sub-windows & default screen size
        /// </summary>
        public Workspace()
        {
            // XmlSerializer calls this constructor too, so every new or loaded workspace first
            // replaces the application-wide AppState.Current with defaults; a loaded AppState then
            // arrives through the setter below.
            AppState.Current = new AppState();
        }

        /// <summary>
        /// Gets/sets application settings
        /// </summary>
        public AppState  AppState
        {
            get 
	        {
                // Reads and writes the static AppState.Current, so every Workspace shares one
                // settings object and assigning it changes settings for the whole application.
                return AppState.Current;
            }
            set 
            {
                AppState.Current = value;
            }
        }

        /// <summary>
        /// Gets/sets the screen resolution the main window was placed in
        /// </summary>
        public Size   ScreenRes 
        {
            get { return _screenRes; }
            set { _screenRes = value; }
        }

        /// <summary>
        /// Gets/sets the mainform location
        /// </summary>
        public Point Location
        {
            get 
	        {
                // Refreshes the stored value from the live window so the saved XML matches it;
                // with no form attached the last stored value is returned.
                if(Form != null)
                    _location = Form.Location;
                return _location;
            }
            set
            {
                _location = value;
                // Form is never serialized, so while loading it is null and the value is only
                // stored.
                if(Form != null)
                    Form.Location = _location;
            }
        }

        /// <summary>
        /// Gets/sets the mainform size
        /// </summary>
        public Size Size
        {
            get 
	        {
                if(Form != null)
                    _size = Form.Size;
                return _size;
            }
            set
            {
                _size = value;
                if(Form != null)
                    Form.Size = _size;
            }
        }

        /// <summary>
        /// Gets/sets the mainform
        /// </summary>
        [XmlIgnore]
        public MainForm Form
        {
            get { return _form; }
            set { _form = value; }
        }

        /// <summary>
        /// Gets/sets the data view form count
        /// </summary>
        [XmlIgnore]
        public int PackageCount
        {
            get { return _pCount; }
            set { _pCount = value;}
        }

        /// <summary>
        /// Adds a package to the array
        /// </summary>
        public void Add(DataPackage package)
        {
            if(package == null)
                throw new ArgumentNullException("package");
            _pCount++;
            // The first Add creates ten empty slots; for example, the first package goes to index
            // 0 and _pCount becomes 1.
            if(Packages == null)
            {
                Packages = new DataPackage[_pInc];
            }
            if(_pCount>Packages.Length)
            {
                Array.Resize(ref Packages,(Packages.Length) + _pInc);
                Packages[Packages.Length - _pInc] = package;
            }
            else
            {
                // Puts the package in the first null slot, so a slot freed by Remove is reused
                // before any later one.
                for(int x = 0;x < Packages.Length;x++)
                {
                    if(Packages[x] == null)
                    {
                        Packages[x] = package;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a package from the array
        /// </summary>
        public void Remove(DataPackage package)
        {
            if(package == null)
                throw new ArgumentNullException("package");
            _pCount--;
            // loop thru the collection
            for(int x = 0;x < Packages.Length;x++)
            {
                // we can assume reference equality since we
                // are actually managing the same objects
                // that are in the workspace's array
                if(Packages[x] == package)
                {
                    Packages[x] = null;
                    // we're done
                    return;
                }
            }
            // Reached when no slot holds that instance, such as a package never added or already
            // removed.
            throw new ArgumentException("Item not found.","package");
        }

        /// <summary>
        /// Serialize this object to a stream
        /// </summary>
        public void Serialize(FileStream f)
        {
            // Closing the writer flushes the XML and also closes the caller's FileStream, so the
            // stream cannot be reused afterwards.
            try
            {
                // make a serializer;
                XmlSerializer xs = new XmlSerializer(typeof(Workspace),
                    new Type[]{typeof(DataPackage),typeof(AppState)});
                // create a stream writer
                TextWriter w = new StreamWriter(f);
                // serialize this object
                xs.Serialize(w,this);
                // close the file handle
                w.Close();
            }
            catch(Exception x)
            {
                // re-throw exception
                throw x;
            }
        }

        /// <summary>
        /// Load from a stream and return a new Workspace object
        /// </summary>
        public static Workspace Deserialize(FileStream fs)
        {
            // Any read or XML error, including a root element that is not a Workspace, lands in
            // the catch below, which puts back the settings that were current before the load.
            AppState kept = AppState.Current;
            try
            {
                // make a serializer;
                XmlSerializer xs = new XmlSerializer(typeof(Workspace),
                    new Type[]{typeof(DataPackage)});
                // deserialize
                object o = xs.Deserialize(fs);
                // cast to workspace
                Workspace w = o as Workspace;
                // Repairs out-of-range settings: a page size below 1 becomes 10000, then the
                // cutoff is raised to at least the page size, so PageSize 0 with PageCutoff 500
                // ends as 10000 and 10000.
                if(w != null)
                {
                    // Make sure AppState is valid (v1.0.0.0 was buggy):
                    if(w.AppState.PageSize < 1) w.AppState.PageSize = 10000;
                    if(w.AppState.PageCutoff < w.AppState.PageSize) w.AppState.PageCutoff = w.AppState.PageSize;
                }
                // return the workspace object
                return w;
            }
            catch
            {
                // there was a file read error..
                Workspace w = new Workspace();
                // get the assembly
                System.Reflection.Assembly a = w.GetType().Assembly;
                // create a resource manager
                System.Resources.ResourceManager resources = 
                    new System.Resources.ResourceManager("GARRETRA.UniViewer.Properties.Resources",a);
                // get the string for the app name
                string appName = resources.GetString("SUVAPPNAME");
                // get the error string
                string errstr = resources.GetString("ERRCANTLOADWORKSPACE");
                // The throwaway Workspace used to find the assembly also resets AppState.Current
                // through its constructor, so the kept settings are put back; callers get null and
                // must check for it.
                AppState.Current = kept;
                MessageBox.Show(errstr, appName);
                return null;
            }
        }
	}
}
