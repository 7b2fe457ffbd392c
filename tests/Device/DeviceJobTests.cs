using System;
using Taldavo;
using Xunit;
using static Taldavo.ptcNG;

namespace Tests.Device
{
    [Collection("Device")]
    public class DeviceJobTests
    {
        private readonly UiThread _ui;
        public DeviceJobTests(UiThread ui) { _ui = ui; }

        [Fact]
        public void ConnectsAndInitialisesToComplete()
        {
            using (var s = new DeviceSession(_ui))
            {
                Assert.Equal("AdDash", s.Ng.info.model);
                Assert.Equal("AD000001", s.Ng.info.serie);
                Assert.Equal("5.00", s.Ng.info.firmware);
                Assert.Equal("DEMO-BOARD", s.Ng.info.nplaca);
                Assert.Equal("admin", s.Ng.info.username);
                Assert.Equal(ptcDef.StatusCodes.OK, s.Ng.dev_status_code);
                Assert.Equal(ptcDef.ModeCodes.NORMAL, s.Ng.dev_mode_code);
                Assert.Equal(2, s.Ng.users_list.Length);
            }
        }
    }
}
