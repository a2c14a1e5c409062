/*
 * Derived services share one IHttpService, resolved from the MvvmCross container at type
 * initialization, so register it first.
 */
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.Contracts;

namespace Galvifen.Freedom7.Mobile.Services.Services.BaseHttp
{
    public abstract class BaseHttpService
    {
        protected static readonly IHttpService HttpService = Mvx.IoCProvider.Resolve<IHttpService>();
    }
}
