using System.Collections.Generic;
using NCommon;
using Xunit;

public class PropertyContainerTests
{
    [Fact]
    public void EachContainerKeepsItsOwnPropertiesByKey()
    {
        var properties = new PropertyContainer<TProperty>();
        uint first = properties.GetPropertyContainer();
        uint second = properties.GetPropertyContainer();
        Assert.NotEqual(first, second);

        var annotation = new CAnnotation { iType = TAnnotationType.kBookmark };
        properties.SetProperty(TProperty.kAnnotation, annotation, first);
        properties.SetProperty(TProperty.kTransriptFileName, "a.cmca", 0);

        Assert.Same(annotation, properties.GetProperty<CAnnotation>(TProperty.Property_Annotation, first));
        Assert.Equal("a.cmca", properties.GetProperty<string>(TProperty.Property_Filename, 0));

        CAnnotation missing = null;
        Assert.False(properties.TryGetProperty(TProperty.kAnnotation, second, ref missing));
        int wrongType = 0;
        Assert.False(properties.TryGetProperty(TProperty.kAnnotation, first, ref wrongType));
        Assert.Throws<KeyNotFoundException>(() => properties.GetProperty<string>(TProperty.kTransriptFileName, first));
    }
}
