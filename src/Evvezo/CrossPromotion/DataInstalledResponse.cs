using System.Collections.Generic;

namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// Answer of addInstalled: resultCode 200 is OK; dataReturn lists the installed apps.
    /// </summary>
    public class DataInstalledResponse
    {
        public int resultCode;
        public List<string> dataReturn;
    }
}
