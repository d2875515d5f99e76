/*
 * Builds one Study for an app type and answers each image request by brand property type from it.
 */
using System.Drawing;
using Brand;

namespace BitmapsStudy
{
    public class BrandBitmapCollection
    {
        private Study bitmapForm;

        public BrandBitmapCollection(Study.AppType appType)
        {
            // Created once here and reused by every GetObject call.
            bitmapForm = new Study(appType);
        }

        public Image GetObject(BrandPropertyType index)
        {
            return bitmapForm.GetImage(index);
        }
    }
}
