using GoogleARCore;
using UnityEngine;
using Xunit;

// The scripts and the stand-ins keep engine state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void TapOnTheFloorPlacesTheElephantOnAnAnchor()
    {
        var phone = new Phone("animal");
        phone.Tap(540, 480);

        var model = phone.Model();
        Assert.Equal("elephant(Clone)", model.name);
        Assert.Equal(0, model.transform.position.y, 3);
        Assert.Equal(5.196f, model.transform.position.z, 2);
        Assert.NotNull(model.transform.parent.GetComponent<Anchor>());
    }
}
