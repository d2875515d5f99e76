using System;
using System.IO;
using System.Collections;

namespace SYNEVEL.FileUtility
{
    /// <summary>
    /// Two items are equal when their names match; path, rights and compare objects play no part.
    /// </summary>
    public class ShareItem : IShareItem
    {
        /// <summary>
        /// The arraylist of compare objects
        /// </summary>
        private ArrayList m_Compare;

        /// <summary>
        /// The path to the file
        /// </summary>
        private string m_Path;

        /// <summary>
        /// The name of the file
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The rights only to this item
        /// </summary>
        private int m_AccessRights;

        #region Constructors
        /// <summary>
        /// Initialize the share item using all fields
        /// </summary>
        /// <param name="a_Path">To the file</param>
        /// <param name="a_Name">of the file</param>
        /// <param name="a_AccessRights">to this file</param>
        /// <param name="a_CompareItem">Aux objects with this file</param>
        /// <exception cref="ArgumentNullException">
        /// If the filename is null (path can be null)
        /// </exception>
        public ShareItem(string a_Path, string a_Name,
            int a_AccessRights, ShareCompareObject a_CompareItem)
        {
            // Init has to run first because it creates the compare list that AddCompareObject
            // uses, and it throws before anything is added if the name is null.
            this.Init(a_Path, a_Name, a_AccessRights);
            this.AddCompareObject(a_CompareItem);
        }

        /// <summary>
        /// Initialize the share item using some fields
        /// </summary>
        /// <param name="a_Path">To the file</param>
        /// <param name="a_Name">of the file</param>
        /// <param name="a_AccessRights">to this file</param>
        /// <exception cref="ArgumentNullException">
        /// If the filename is null (path can be null)
        /// </exception>
        public ShareItem(string a_Path, string a_Name, int a_AccessRights)
        {
            this.Init(a_Path, a_Name, a_AccessRights);
        }
        #endregion

        /// <summary>
        /// Add a compare object to the list
        /// </summary>
        /// <param name="a_Object">Object to add</param>
        public void AddCompareObject(ShareCompareObject a_Object)
        {
            // Duplicates are judged with ShareCompareObject.Equals, so the same values in a
            // different order count as one entry and are not added again.
            if (!this.m_Compare.Contains(a_Object))
            {
                this.m_Compare.Add(a_Object);
            }
        }

        /// <summary>
        /// If the list contains the specified <b>ShareCompareObject</b>
        /// </summary>
        /// <param name="a_Object">Object to compare against</param>
        /// <returns>True if found, false otherwise</returns>
        public bool ContainsCompareObject(ShareCompareObject a_Object)
        {
            return this.m_Compare.Contains(a_Object);
        }

        #region Overrides
        /// <summary>
        /// Overriden equals, equals if the object is a ShareItem
        /// and if the names are equal
        /// </summary>
        /// <param name="a_Object">The object to compare against</param>
        /// <returns>True if the objects are equivalent, false otherwise</returns>
        public override bool Equals(object a_Object)
        {
            if (a_Object != null)
            {
                // Exact type check: an instance of a subclass never equals a ShareItem. Name goes
                // through the virtual property, so an override changes what counts as equal.
                if (a_Object.GetType().Equals(typeof(ShareItem)))
                    return ((a_Object as ShareItem).Name.Equals(this.Name));
            }
            return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The path to the file
        /// </summary>
        public virtual string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        /// <summary>
        /// The file's name
        /// </summary>
        public virtual string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }

        /// <summary>
        /// The rights to the file only
        /// </summary>
        public virtual int AccessRights
        {
            get { return this.m_AccessRights; }
            set { this.m_AccessRights = value; }
        }
        #endregion

        /// <summary>
        /// Helper to initialize this share item
        /// </summary>
        /// <param name="a_Path">to the file</param>
        /// <param name="a_Name">of the file</param>
        /// <param name="a_AccessRights">to this file</param>
        private void Init(string a_Path, string a_Name, int a_AccessRights)
        {
            // Only the name is required; the path may be null.
            if (a_Name == null)
                throw new ArgumentNullException("Name was NULL");
            // Setting through the virtual properties means a subclass override runs here, before
            // the subclass constructor body.
            this.Path = a_Path;
            this.Name = a_Name;
            this.AccessRights = a_AccessRights;
            // Every constructor goes through Init, so the list exists before any compare object is
            // added.
            this.m_Compare = new ArrayList();
        }
    } // ShareItem
}
