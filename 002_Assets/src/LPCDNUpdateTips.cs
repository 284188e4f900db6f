/*
 * Checks the lobby response for a content update. When the server's CDN version is newer than the
 * one stored on the device, it shows the update description and quits the app on okay.
 */
using UnityEngine;

public class LPCDNUpdateTips
{
	static System.Action qv;
	/// <summary>
	/// Compares dot-separated numeric versions part by part and pads the shorter one with zeros.
	/// For example, 1.2 against 1.10 gives -1 because 2 &lt; 10, and 1.2 against 1.2.0 gives 0.
	/// </summary>
	private static int CompareVersion(string a, string b)
	{
		// An empty or missing stored version counts as all zeros, so any nonzero server version
		// counts as newer.
		string[] pa = string.IsNullOrEmpty(a) ? new string[0] : a.Split('.');
		string[] pb = b.Split('.');
		int n = Mathf.Max(pa.Length, pb.Length);
		for (int i = 0; i < n; i++)
		{
			int va = i < pa.Length ? int.Parse(pa[i]) : 0;
			int vb = i < pb.Length ? int.Parse(pb[i]) : 0;
			if (va != vb) return va < vb ? -1 : 1;
		}
		return 0;
	}
	public static void SetInfo(RES_UserStageLobbyInfo_v244 msg)
	{
        if (msg.needUpdate)
        {   
            string localCDNVer=PlayerPrefs.GetString("local_cdn_version");
            if (CompareVersion(localCDNVer, msg.cdnVersion) < 0)
            {
                LPCommonDialog.ShowOkay(msg.cdnDesc, () => { Application.Quit();});
                // Saved as soon as the dialog is shown, so the same version does not prompt again
                // on a later launch.
                PlayerPrefs.SetString("local_cdn_version",msg.cdnVersion);
            }
        }
	}
}
