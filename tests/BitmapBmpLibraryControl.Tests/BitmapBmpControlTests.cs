using System;
using System.Collections.Generic;
using System.Linq;
using BitmapBmpLibraryControl;
using Xunit;

public class BitmapBmpControlTests
{
    [Fact]
    public void GivesAnImageForEachBitmapWithACaseInEachEdition()
    {
        foreach (BitmapBmpControl.AppType edition in Enum.GetValues(typeof(BitmapBmpControl.AppType)))
        {
            using (var library = new BitmapBmpControl(edition))
            {
                var missing = Enum.GetValues(typeof(BitmapLibrary)).Cast<BitmapLibrary>()
                    .Where(b => b != BitmapLibrary.BitmapLast && library.GetImage(b) == null).ToList();
                // IvonaLogo has no case in GetImage.
                Assert.Equal(new List<BitmapLibrary> { BitmapLibrary.IvonaLogo }, missing);
                Assert.Null(library.GetImage(BitmapLibrary.BitmapLast));
                // The names added for the student application are each a picture of their own.
                var added = Enum.GetValues(typeof(BitmapLibrary)).Cast<BitmapLibrary>()
                    .Where(b => b > BitmapLibrary.IvonaLogo && b != BitmapLibrary.BitmapLast).ToList();
                Assert.Equal(added.Count, added.Select(library.GetImage).Distinct().Count());
            }
        }
    }
}
