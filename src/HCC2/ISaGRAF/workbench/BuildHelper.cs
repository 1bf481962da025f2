using EnvDTE;
using EnvDTE80;
using ISaGRAF.Acf.Control.Iec61131;
using ISaGRAF.Acf.Core.Authoring;
using ISaGRAF.Acf.VsxBase.Utility;
using System.Linq;

namespace ngiobAddin.ISaGRAF.workbench
{
    /// <summary>
    /// Process-wide holder for the host objects. It lets static helpers and the build task reach
    /// what Connect received.
    /// </summary>
    class BuildHelper
    {
        #region Singleton

        // Private field to keep the single instance of BuildHelper
        private static BuildHelper instance;

        // Private Connect object of the add-in
        private Connect connect;

        #endregion Singleton

        private EnvDTE80.DTE2 _applicationObject;
        private AddIn _addinInstance;

        private EnvDTE.Window _toolWnd;


        /// <summary>
        /// Gets the single instance of the BuildHelper object.
        /// </summary>
        public static BuildHelper Instance
        {
            get
            {
                // Created on first access. Later calls return the same object, keeping the values
                // Connect.OnConnection stored.
                if (instance == null)
                {
                    instance = new BuildHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Prevent creation of an instance of the BuildHelper class
        /// from code outside this class
        /// </summary>
        private BuildHelper()
        {
        }

        /// <summary>
        /// Gets/sets the Connect object of the add-in
        /// </summary>
        public Connect Connect
        {
            get
            {
                return connect;
            }
            set
            {
                connect = value;
            }
        }

        /// <summary>
        /// Null until Connect.OnConnection sets it. AddinAamUtil.GetSolution() returns null in that
        /// case.
        /// </summary>
        public EnvDTE80.DTE2 ApplicationObject
        {
            set { _applicationObject = value; }
            get { return _applicationObject; }
        }

        public EnvDTE.AddIn AddinInstance
        {
            set { _addinInstance = value; }
            get { return _addinInstance; }
        }

        public EnvDTE.Window ToolWnd
        {
            set { _toolWnd = value; }
            get { return _toolWnd; }
        }
    }
}
