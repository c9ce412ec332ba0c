/*
 * Marker interfaces, one per screen, each extending IView with no members of its own.
 * WindowDIController resolves views from the window kernel by these types, and windows such as
 * GuestCheckinView implement them.
 */
namespace PelnoLorPlugin.Views.ActionSelector
{
    public interface IActionSelectorView : IView { }
}

namespace PelnoLorPlugin.Views.GuestCheckin
{
    public interface IGuestCheckinView : IView { }
}

namespace PelnoLorPlugin.Views.GuestProfile
{
    public interface IGuestProfileView : IView { }
}

namespace PelnoLorPlugin.Views.GuestRegistration
{
    public interface IGuestRegistrationView : IView { }
}

namespace PelnoLorPlugin.Views.OrderPromocode
{
    public interface IOrderPromocodeView : IView { }
}

namespace PelnoLorPlugin.Views.NewCard
{
    public interface INewCardView : IView { }
}

namespace PelnoLorPlugin.Views.OrderGuestInfo
{
    public interface IOrderGuestInfoView : IView { }
}

namespace PelnoLorPlugin.Views.NorvimexConfig
{
    public interface INorvimexConfigView : IView { }
}
