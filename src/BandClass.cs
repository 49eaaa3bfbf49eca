/// <summary>
/// Stores one band's member count, school and guild flags, cover image URL, key and name, copied
/// from the constructor arguments as given except the name; a null name throws
/// NullReferenceException.
/// </summary>
public class BandClass
{
	public int nMemberCount;
	public bool bIsSChoolBand;
	public bool bIsGuildBand;
	public string strCoverImgURL;
	public string strBandKey;
	public string strName;
	
	public  BandClass ( int nMember, bool is_school_band, bool is_guild_band, string cover_image_url, string band_key, string name)
	{
		nMemberCount = nMember;
		bIsSChoolBand = is_school_band;
		bIsGuildBand = is_guild_band;
		strCoverImgURL = cover_image_url;
		strBandKey = band_key;
		// Names longer than 5 characters are cut to their first 5.
		if(name.Length>5){
			strName=name.Substring(0,5);
		}else{
			strName = name;
		}
	}	
}
