/*
 * Holds text as one string and reads it by scenes. A scene header is '<' followed by a number and
 * optional '+'-separated numeric arguments, ended by '>' or a line break; its body runs to the
 * next '<'. readScene and readNextScene move nFilePos to the body and fill arg and nParamCount,
 * and then readNextLine, readWholeSceneText or readWCT64 consume the body. Text can come from a
 * Resources asset, a stream or a byte array, optionally decrypted and filtered, and is made to end
 * with a line break. It also provides URL-safe Base64 helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Collections.Generic;

public class TextFile 
{
	/// <summary>
	/// Holds the current scene's arguments as boxed long values.
	/// </summary>
	private ArrayList	arg = new ArrayList();
	public int          nParamCount;
	/// <summary>
	/// Read cursor into strText, shared by every parsing method.
	/// </summary>
	private int			nFilePos;
	public string		strText;
	public int          nCurReadScene;
	private	bool		bQuickSearch = true;

	public TextFile() {
	}

	private bool openFromLocal( string strPath ) {
		TextAsset	binAsset	= (TextAsset)Resources.Load( strPath, typeof(TextAsset));

		// Resources.Load returns null when no asset exists at the path, so this reports a missing
		// file.
		if ( !binAsset) {
			return false;
		}

		this.strText = binAsset.ToString();
		// Line ends are normalised to LF because the parsers look only for LF.
		Dos2Unix();			
		getTextInfo();
		this.nFilePos	= 0;
		
		return true;
	}

	private void Dos2Unix() {
		this.strText = this.strText.Replace( "\r\n", "\n" );
	}

	public bool open( string fn ) {
		// Tries the current language's folder first, then falls back to the English folder.
		return openFromLocal( "Text/" + Locale.getLanguage() + "/" + fn ) 
			|| openFromLocal( "Text/en/" + fn );
	}

	public bool load( Stream s , int nToRead, bool bEncrypted, bool bFilter ) {
		int nRead = 0;
		int len = 0;
		byte[] buffer = new byte[nToRead];

		// Stream.Read may return fewer bytes than asked, so this loops until nToRead bytes arrive
		// or a read returns 0. An IOException aborts with false, while any other exception ends
		// the loop and keeps the bytes already read.
		while ( nToRead > 0 ) {
			try {
				nRead = s.Read( buffer, len, nToRead );
			} catch (Exception e) {
				nToRead	= 0;
				nRead = 0;
				if ( e.GetType() == typeof(System.IO.IOException) ) {
					return false;
				}
			}
			len += nRead;
			nToRead -= nRead;
			if ( nRead <= 0 ) break;
		}

		if ( bEncrypted ) {
			def.decryptBuffer( buffer, 0, len );	
		}
		
		string str;

		UTF8Encoding encoding = new UTF8Encoding();
		try {
			str = encoding.GetString( buffer, 0, len );
			// The order of replacements matters: CRLF pairs are dropped, ';' becomes a line break,
			// and only then are the escapes decoded, so "&#59&" survives as a literal ';'.
			// Example: "a;b&#47&c" becomes "a", a line break, then "b/c".
			if ( bFilter ) {
				str = str.Replace( "\r\n", string.Empty );
				str = str.Replace( ';', '\n' );
				str = str.Replace( "&#47&", "/" );
				str = str.Replace( "&#59&", ";" );
				str = str.Replace( "&#60&", "<" );
			}
			this.strText = str;
		} catch (Exception e) {
			// If decoding fails, strText keeps its previous content, but the cursor is still reset
			// and true is returned.
			MyDebug.Log( e.ToString() );
		}
		this.nFilePos	= 0;
		getTextInfo();
		return true;
	}

	public bool load( byte[] buffer, bool bEncrypted, bool bFilter ) {
		GC.Collect();
		
		try {
			if ( bEncrypted ) {
				def.decryptBuffer( buffer, 0, buffer.Length );	
			}
			string str = System.Text.Encoding.UTF8.GetString( buffer );

			if ( bFilter ) {
				str = str.Replace( "\r\n", string.Empty );
				str = str.Replace( ';', '\n' );
				str = str.Replace( "&#47&", "/" );
				str = str.Replace( "&#59&", ";" );
				str = str.Replace( "&#60&", "<" );
			}
			strText = str;
		} catch (Exception e) {
			MyDebug.Log( e.ToString() );
		}

		this.nFilePos	= 0;
		getTextInfo();
		return true;
	}

	public void clear() {
		nFilePos = 0;
		strText = string.Empty;
	}

	public void set( TextFile src ) {
		nFilePos = 0;
		strText = src.strText;
		this.getTextInfo();
	}

	public void setText( string strAdd, bool bAdd ) {
		if ( !bAdd )
			clear();
		strText += strAdd;
		this.getTextInfo();
	}

	public void refresh() {
		this.nFilePos = 0;
	}
	
	private void getTextInfo() {
		// Appends a final line break when one is missing, so the last line ends like the others
		// for readNextLine, locate and readWholeSceneText.
		if ( strText.Length > 0 ) {
			if ( strText.LastIndexOf( '\n' ) != strText.Length - 1 )
				strText += '\n';
		}
	}
	
	public int getIntArg( int nIndex ) {
		if ( arg.Count > nIndex ) {
			// Arguments are boxed longs, so they are unboxed as long before narrowing to int; an
			// index past the end gives 0.
			return ( int )(long)arg[nIndex];
		}
		return 0;
	}
	
	public long getLongArg( int nIndex ) {
		if ( arg.Count > nIndex ) {
			return (long)arg[nIndex];
		}
		return 0;
	}
	
	/* 指定位置を数字として取る */
	private long getLong( int nPos ) {
		long l = 0;
		bool bMinus = false;

		int i;
		char ch;
		// Scans from nPos, keeping digits and ignoring other characters, until '+', a line break,
		// '>' or '&', where it leaves nFilePos. A '-' anywhere before that stop makes the result
		// negative; for example, "-4>" gives -4 with nFilePos on '>'.
		for ( i = nPos; i < strText.Length; i ++ ) {
			ch	= (strText.Substring(i,1).ToCharArray())[0];
			if ( ch == '+' || ch == '\n' || ch == '>' ) {
				nFilePos = i;
				break;
			} else if ( ch == '&' ) {
				nFilePos = i;
				break;
			} else {
				if ( ch == '-' ) 
					bMinus = true;
				
				if ( ch >= '0' && ch <= '9' )	{
					l *= 10;
					l += ( ch - '0' );
				}
			}
		}
		return bMinus ? -l : l;
	}

	private int getParam( int nPos ) {
		int nValue = 0;
		int pos;		
		char ch;
		for ( pos = nPos; pos < strText.Length; pos ++ ) {
			ch	= (strText.Substring(pos,1).ToCharArray())[0];
			if ( '0' <= ch && ch <= '9' ) {
				nValue *= 10;
				nValue += ( ch - '0' );
			} else {
				break;
			}
		}
		
		return nValue;
	}

	private bool moveTo( char cKey ) {
		int i;
		char ch;
		for (i = nFilePos; i < strText.Length; i ++) {
			ch	= (strText.Substring(i,1).ToCharArray())[0];
			// A line break ends the search without passing it, leaving nFilePos just before it; a
			// match leaves nFilePos just after cKey.
			if ( ch == '\n') {
				nFilePos = i-1;
				return false;
			} else if ( ch == cKey ) {
				nFilePos = i+1;
				return true;
			}
		}
		nFilePos = i;
		return false;
	}

	private int findScene( int nScene ) {
		int nFound=0;
		int pos;

		arg.Clear();
		if ( nScene < -1 || strText.Length == 0 ) return -1;
		// Scene -1 means the next header from the cursor; any other number searches from the start
		// of the text.
		pos = (nScene == -1) ? nFilePos : 0;

		while ( ( pos = strText.IndexOf( '<', pos ) ) >= 0 ) {
			pos ++;
			long nSceneNo = getLong( pos );
			if ( nScene == -1 ) {
				return pos-1;
			}
			if ( nSceneNo == nScene ) {
				if ( this.bQuickSearch ) {
					return pos - 1;
				}
				arg.Add( ( long )( pos - 1 ) );
				nFound ++;
			}	
		}

		if ( nFound > 0 ) {
			return ( int )arg[UnityEngine.Random.Range( 0, nFound )];
		}
		
		return -1;
	}

	private void locate( int nLine ) {
		int pos = nFilePos;
		int line = 0;
		
		// Moves nFilePos to just after the nLine-th line break from the cursor; if there are
		// fewer, nFilePos is unchanged.
		while ((pos = strText.IndexOf( '\n', pos ) ) >= 0 ) {
			line ++;
			pos ++;
			if ( nLine <= line ) {
				nFilePos = pos;
				return;
			}
		}
	}

	private int countLine( int posFrom ) {
		char ch;
		int r=0;
		
		int i;
		for ( i = posFrom; i < strText.Length; i ++ ) {
			ch	= (strText.Substring(i,1).ToCharArray())[0];
			if ( ch == '\n') {
				r ++;
			}
			if ( ch == '<' ) break;
		}
		
		return r;
	}
	
	private void removeLine( int nLine ) {
		int pos=0;
		while ( ( pos = strText.IndexOf( '\n', pos ) ) >= 0 ) {
			pos ++;
			nLine --;
			if ( nLine <= 0 ) {
				strText = strText.Remove( 0, pos -1 );
				return;
			}
		}
	}
	
	
	// Sceneを探す。
	public bool readNextScene() {
		return readScene( -1 );
	}
	
	public bool readScene( int nScene ) {
		nParamCount = 0;
		
		// Any scene number below -1 just rewinds to the start.
		if ( nScene < -1 ) {
			nFilePos = 0;
			nCurReadScene = -1;
			return true;
		}
		nFilePos = findScene( nScene );
		
		if ( nFilePos == -1 ) {
			nFilePos = 0;
			nCurReadScene = -1;
			return false;
		}
		
		// Example: for "<12+3+-4>", a line break and "Hello", readScene(12) finds '<' at 0, reads
		// arguments 3 and -4 (nParamCount 2), and locate(1) leaves nFilePos on the 'H'.
		while ( moveTo('+') ) {
			arg.Add( getLong( nFilePos ) );
			nParamCount ++;
		}
		
		locate( 1 );
		nCurReadScene = nScene;
		return true;
	}
	
	private bool insertLineFeed( int nPos ) {
		strText = strText.Insert( nPos, "\n" );
		return true;
	}
	
	public string readWholeSceneText() {
		string str = null;
		int pos = nFilePos;
		
		pos = strText.IndexOf( '<', pos );
		
		if ( pos < 0 )
			pos = strText.Length;
		
		if ( nFilePos < pos ) {
			// The - 1 leaves out the character just before '<', normally the line break ending the
			// body; at the end of the text it drops the final line break. Returns null when the
			// cursor is already on '<'.
			str = strText.Substring( nFilePos, pos - nFilePos - 1 );
		}
		
		// Leaves the cursor on the next '<', so readNextScene finds that header next.
		nFilePos = pos;
		
		return str;
	}
	
	public static byte[] FromBase64URLSafe( string strBase64Encoded ) {
		// Reverses ToBase64URLSafe; '=' padding is neither removed nor restored, so it must still
		// be present.
		strBase64Encoded = strBase64Encoded.Replace( '-', '+' );
		strBase64Encoded = strBase64Encoded.Replace( '_', '/' );

		return Convert.FromBase64String( strBase64Encoded );
    }

    public static string StringFromBase64URLSafe( string strBase64Encoded ) {
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetString( FromBase64URLSafe( strBase64Encoded ) );
    }

    public static string ToBase64URLSafe( byte[] data, int offset, int len ) {
        // base64に変換
		string strEncoded = System.Convert.ToBase64String( data, offset, len, Base64FormattingOptions.None );

        // URL用に変換
        strEncoded = strEncoded.Replace( '+', '-' );
        strEncoded = strEncoded.Replace( '/', '_' );
        
        return strEncoded;
    }


    // base64変換
    public static string StringToBase64URLSafe( string strRaw ) {
        if ( strRaw == null ) return string.Empty;
		
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] buffer = encoding.GetBytes( strRaw );
        return ToBase64URLSafe( buffer, 0, buffer.Length );
    }

    // base64された内容を読み込む
    public byte[] readWCT64() {
        string strRaw = this.readWholeSceneText();
        
        // Trim removes the line breaks around the encoded body before decoding.
        if ( strRaw != null )
            return FromBase64URLSafe( strRaw.Trim() );
        else
            return null;
    }

    /**
     * １行読み込んで返します。
     * ただし、タグが現れた時は改行されていなくても内容を返します。
     */
    public string readNextLine() {
        int pos = nFilePos;
        char ch;

        if( nFilePos >= strText.Length )
            return null;
        
        while (nFilePos < strText.Length) {
            ch	= (strText.Substring(nFilePos,1).ToCharArray())[0];
            // A '<' ends the line without being consumed, so the next header stays readable. A
            // line break is consumed, and the text before it is returned trimmed, or empty for a
            // blank line.
            if ( ch == '<')	
				break;
            else if (ch == '\n') {
                string s = pos == nFilePos ? string.Empty : strText.Substring( pos, nFilePos - pos );
                nFilePos++;
                return s.Trim();
            }

            nFilePos++;
        }

        // Returns null when nothing was read, as at the end of the text or with the cursor on '<'.
        return pos == nFilePos ? null : strText.Substring( pos, nFilePos - pos ).Trim();
    }
}
