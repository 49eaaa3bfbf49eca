/// <summary>
/// Holds one friend entry as a plain record: app-membership, messaging and device-support flags
/// plus a profile image URL, a key and a name. Device support defaults to true when it is omitted.
/// </summary>
public class BandFriend
{
    public bool bIsAppMember;
	public bool bMsgAllowed;
	public bool bSupportedDevice;
	public string strProfileImgURL;
	public string strUserKey;
	public string strName;
	
	public  BandFriend ( bool is_app_member, bool message_allowed, string profile_image_url, string user_key, string name, bool supportedDevice = true)
	{
        bIsAppMember   = is_app_member;
		bMsgAllowed = message_allowed;
        strProfileImgURL = profile_image_url;
        strUserKey = user_key;
		strName = name;
		bSupportedDevice = supportedDevice;
    }	
}
