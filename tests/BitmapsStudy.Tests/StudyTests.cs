using System;
using System.Collections.Generic;
using System.Linq;
using BitmapsStudy;
using Brand;
using Xunit;

public class StudyTests
{
    [Fact]
    public void GetImageAnswersForEachEdition()
    {
        foreach (Study.AppType edition in Enum.GetValues(typeof(Study.AppType)))
        {
            using (var study = new Study(edition))
            {
                var missing = Enum.GetValues(typeof(BrandPropertyType)).Cast<BrandPropertyType>().Distinct()
                    .Where(k => study.GetImage(k) == null).ToList();
                // GetImage has no case for these kinds.
                Assert.Equal(new List<BrandPropertyType> { BrandPropertyType.PlayerAndChatBG,
                    BrandPropertyType.BGChat, BrandPropertyType.PlayerProgressIndicator,
                    BrandPropertyType.PlayerModuleProgress, BrandPropertyType.TalkingMicStart,
                    BrandPropertyType.SpeakingMicStart, BrandPropertyType.TalkSpeakMicStart }, missing);
                // Only Primary shows one picture as both the player and the browser background.
                Assert.Equal(edition == Study.AppType.Primary,
                    ReferenceEquals(study.GetImage(BrandPropertyType.PlayerBG), study.GetImage(BrandPropertyType.BrowserBackground)));
            }
        }
    }
}
