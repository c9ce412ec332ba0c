/*
 * Read-write settings contract that PelnoLorConfig implements and ConfigModule hands out as one
 * shared instance.
 */
namespace ConfigManager.Models
{
    public interface IPelnoLorConfig
    {
        bool IsEnabledPhoneCheckinSmsVerefication { get; set; }
        int PinCode { get; set; }
        string Server { get; set; }
        int StoreDepartmentId { get; set; }
        int StoreDepartmentKey { get; set; }
        bool EnabledBonusWriteOff { get; set; }
        bool EnabledChequeProcessor { get; set; }
    }
}
