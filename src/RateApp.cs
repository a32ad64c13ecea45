/*
 * Static gateway to the store service through the app manager's directory service. The rate check
 * and the rate dialog pass the current app config, while the buy dialog takes the app supplied by
 * the caller.
 */
using UnityEngine;

public class RateApp
{
    private RateApp()
    {
    }


    public static bool CanShowRateApp()
    {
        return VALROVIA.App.Mgr.DirectoryService._StoreService.IsOnStore( VALROVIA.App.Mgr.DirectoryService._AppConfigService.GetAppConfig() );
    }

    public static void OpenRateDialog()
    {
        VALROVIA.App.Mgr.DirectoryService._StoreService.OpenRateDialog( VALROVIA.App.Mgr.DirectoryService._AppConfigService.GetAppConfig() );
    }

    public static void OpenBuyAppDialog( VALROVIA.Store.IApp _App )
    {
        VALROVIA.App.Mgr.DirectoryService._StoreService.OpenBuyAppDialog( _App );
    }
}
