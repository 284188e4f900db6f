using UnityEngine;

public class LPCDNUpdateTips
{
	static System.Action qv;
	public static void SetInfo(RES_UserStageLobbyInfo_v244 msg)
	{
        if (msg.needUpdate)
        {   
            string localCDNVer=PlayerPrefs.GetString("local_cdn_version");
            int myCdnVer;
            if (string.IsNullOrEmpty(localCDNVer))
            {
                myCdnVer = 0;
            }
            else
            {
                myCdnVer = int.Parse(string.Concat(localCDNVer.Split('.')));
            } 
            int serverCdnVer = int.Parse(string.Concat(msg.cdnVersion.Split('.')));
            if (myCdnVer < serverCdnVer)
            {
                LPCommonDialog.ShowOkay(msg.cdnDesc, () => { Application.Quit();});
                PlayerPrefs.SetString("local_cdn_version",msg.cdnVersion);
            }
        }
	}
}
