/*
 * Value type holding seven strings for the server and the app: Clsid, Prgid and Name fields plus
 * CompanyName.
 */
namespace I_HDAPlugin
{
    public struct SrvRegDef
    {
        public string ClsidServer;
        public string ClsidApp;
        public string PrgidServer;
        public string PrgidCurrServer;
        public string NameServer;
        public string NameCurrServer;
        public string CompanyName;
    }
}
