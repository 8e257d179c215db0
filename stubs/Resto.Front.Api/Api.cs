// Stand-in for the POS host's plug-in API (not served by any registry): only the types and members
// that this library uses; the host program itself is not rebuilt.
using System;
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api
{
    public interface IOperationService
    {
        IDeliveryOrder TryGetDeliveryOrderById(Guid orderId);
    }
}

namespace Resto.Front.Api.Editors.Stubs
{
    public interface IOrderStub { }
}

namespace Resto.Front.Api.Data.Brd
{
    public interface IClient { }
    public interface IAddress { }
}

namespace Resto.Front.Api.Data.Common
{
    public class ChequeAdditionalInfo { }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IPriceCategory { }
}

namespace Resto.Front.Api.Data.Organization.Sections
{
    public interface ITable { }
}

namespace Resto.Front.Api.Data.Payments
{
    public interface IPaymentItem { }
}

namespace Resto.Front.Api.Data.Security
{
    public interface IUser { }
}
