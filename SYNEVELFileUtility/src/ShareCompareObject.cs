using System;

namespace SYNEVEL.FileUtility
{
    /// <summary>
    /// Represents the compare objects to store in the <see cref="ShareItem"/>.
    /// This object comes in a multitude of constructors depending on how many
    /// arguments you need to pass.
    /// </summary>
    public class ShareCompareObject
    {
        /// <summary>
        /// The single object or the array of objects to compare
        /// </summary>
        private object m_O;

        #region Constructor
        /// <summary>
        /// Construct the compare object using 5 arguments
        /// </summary>
        /// <param name="a_O"></param>
        /// <param name="a_O2"></param>
        /// <param name="a_O3"></param>
        /// <param name="a_O4"></param>
        /// <param name="a_O5"></param>
        public ShareCompareObject(object a_O, object a_O2, object a_O3, object a_O4, object a_O5)
        {
            // The multi-argument forms store an object[], which Equals compares element by
            // element.
            object[] arrT = { a_O, a_O2, a_O3, a_O4, a_O5 };
            m_O = arrT;
        }

        /// <summary>
        /// Construct the compare object using 4 arguments
        /// </summary>
        /// <param name="a_O"></param>
        /// <param name="a_O2"></param>
        /// <param name="a_O3"></param>
        /// <param name="a_O4"></param>
        public ShareCompareObject(object a_O, object a_O2, object a_O3, object a_O4)
        {
            object[] arrT = { a_O, a_O2, a_O3, a_O4 };
            m_O = arrT;
        }

        /// <summary>
        /// Construct the compare object using 3 arguments
        /// </summary>
        /// <param name="a_O"></param>
        /// <param name="a_O2"></param>
        /// <param name="a_O3"></param>
        public ShareCompareObject(object a_O, object a_O2, object a_O3)
        {
            object[] arrT = { a_O, a_O2, a_O3 };
            m_O = arrT;
        }

        /// <summary>
        /// Construct the compare object using just 2 arguments
        /// </summary>
        /// <param name="a_O1"></param>
        /// <param name="a_O2"></param>
        public ShareCompareObject(object a_O1, object a_O2)
        {
            object[] arrT = { a_O1, a_O2 };
            m_O = arrT;
        }

        /// <summary>
        /// Construct the compare object using just 1 argument
        /// </summary>
        /// <param name="a_O"></param>
        public ShareCompareObject(object a_O)
        {
            // A single argument is kept as is, not wrapped in an array; passing an object[] here
            // makes it act like the multi-argument forms.
            m_O = a_O;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Overriden equals
        /// </summary>
        /// <param name="a_O">The compare object to compare against</param>
        /// <returns>True if the objects are valid</returns>
        public override bool Equals(object a_O)
        {
            // Null is never equal.
            if (a_O == null)
                return false;

            object[] CompObjArray = null,
                ThisObjArray = null;

            // We know what type of object we're comparing against
            if (a_O.GetType().Equals(typeof(object[])))
            {
                // A bare object[] is accepted as the other side as well.
                CompObjArray = a_O as object[];
            }
            else if (a_O.GetType().Equals(typeof(ShareCompareObject)))
            {
                // A ShareCompareObject holding a single value leaves CompObjArray null and falls
                // through to the single-value path.
                CompObjArray = (a_O as ShareCompareObject).m_O as object[];
            }

            // We know what type of object we're comparing against
            if (this.m_O.GetType().Equals(typeof(object[])))
            {
                ThisObjArray = this.m_O as object[];
            }

            // Comparing an array
            if (CompObjArray != null)
            {
                // An array only matches an array.
                if (ThisObjArray == null)
                    return false;
                if (CompObjArray.Length != ThisObjArray.Length)
                    return false;
                else
                {
                    // Order is ignored: each element of the other array only has to occur
                    // somewhere in ours, by Equals, and matching lengths are the only count check.
                    for (int nI = 0; nI < CompObjArray.Length; nI++)
                    {
                        // Check for the item, just to make sure
                        if (Array.IndexOf(ThisObjArray, CompObjArray[nI]) == -1)
                            return false;
                    }
                }
                return true;
            } // End If CompObjArray
            else if (ThisObjArray == null)
            {
                // The stored value is compared with a_O, or with the value a_O holds when it is a
                // compare object, so ShareCompareObject("x") equals the string "x".
                ShareCompareObject OtherT = a_O as ShareCompareObject;
                return this.m_O.Equals(OtherT != null ? OtherT.m_O : a_O);
            }

            // All else fails, they're not equals
            return false;
        } // End Overriden Equals
        #endregion
    }
}
