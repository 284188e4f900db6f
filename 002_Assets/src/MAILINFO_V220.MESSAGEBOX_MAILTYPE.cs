/// <summary>
/// The nMailType values that the message box (MessagePopup) treats apart; the numbers are those of MailType.
/// </summary>
public sealed partial class MAILINFO_V220
{
	/// <summary>
	/// These values are compared with the nMailType ints received on the wire. Keep them equal to
	/// those numbers, which is why INVITE is 4 and not 2.
	/// </summary>
	public enum MESSAGEBOX_MAILTYPE
	{
		eMESSAGEBOX_MAILTYPE_CHAT = 0,			// MT_NONE: a plain friend message, no reward
		eMESSAGEBOX_MAILTYPE_SEND_HEART = 1,	// MT_HEART: a heart a friend sent
		eMESSAGEBOX_MAILTYPE_INVITE = 4,		// MT_INVITE
	}
}
