namespace DashConfig
{
    // SKELETON: to be completed.
    public class ctlChInfoUnitV : ctlChInfo
    {
    }
}
