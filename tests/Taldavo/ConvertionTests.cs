using Taldavo;
using Xunit;

namespace Tests.Taldavo
{
    public class ConvertionTests
    {
        [Fact]
        public void DistanceAndBearingBetweenTwoPointsOnWgs84()
        {
            // One degree of longitude along the equator is 111319.49 m on WGS84, due east.
            Assert.Equal(111319.49, Convertion.PointsToMeter(0, 0, 0, 1), 1);
            Assert.Equal(90.0, Convertion.PointsToBearing(0, 0, 0, 1), 6);
        }
    }
}
