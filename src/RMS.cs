/*
 * Stores a record of binary values in a file under the app's persistent data folder. In write
 * mode, open allocates a fixed buffer of RMS_MAX_SIZE bytes and reserves its first four bytes. The
 * write methods then append big-endian values at nPosition, and close puts a checksum of the
 * written bytes in those four bytes, enciphers the buffer and writes nPosition bytes to the file.
 * In read mode, open loads the whole file, deciphers it and compares those four bytes with a fresh
 * checksum, refusing the file on a mismatch. The read methods then consume values in the order
 * they were written.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;

public class RMS
{
    // その他
    public int nFileSize;

    private FileStream hFile;
    /// <summary>
    /// Cursor shared by every read and write method; each advances it by the bytes it consumes, and
    /// in write mode its final value is the byte count close writes.
    /// </summary>
    private int nPosition;
    private bool bWriteMode;
    private byte[] iobuffer;
    private string strKey;

    /// <summary>
    /// Sets the buffer capacity used by later write-mode opens; read mode sizes its buffer from the
    /// file instead.
    /// </summary>
    public RMS( int nNewFileSize ) {
        RMS_MAX_SIZE = nNewFileSize;
        initCipher();
    }

    public RMS() {
        initCipher();
    }
    // =================================
	
    public bool eof() { return nPosition >= iobuffer.Length; }
	
    // 基本メソッド =============================================================
    public void initCipher() {
        // A level above 0 selects a fixed checksum seed, while level 0 keeps uint.MaxValue; saving
        // and loading must run at the same level or open rejects the file.
        if ( SECURE_LEVEL > 0 ) crcSeed = 1801680230;
        else					crcSeed = uint.MaxValue;
        otpSeed = 20110420;

        // The key is created once per instance; later calls keep the existing key.
        if ( cipherKey == null ) cipherKey = Encoding.Default.GetBytes("FILE_KEY_PLACEHOLDER");
    }

    byte[] cipherKey;
    uint crcSeed = uint.MaxValue;
    uint otpSeed = 20120821;
                        
    /// <summary>
    /// Static, so it applies to every RMS instance: above 0 it changes the checksum seed, and at 2
    /// or more encryptBuffer and decryptBuffer take effect.
    /// </summary>
    public static int SECURE_LEVEL = 2;

    public int RMS_MAX_SIZE = 4960;
    static System.Random rnd = new System.Random();
    /// <summary>
    /// Pad table filled from a System.Random seeded with otpSeed, so enciphering and deciphering
    /// rebuild the same 256 bytes.
    /// </summary>
    byte[] otp = new byte[256];

    // =========================

    public bool open( string strKey, bool bWrite ) {
        // The parameter is rebound to the full path, which is kept in this.strKey so close can
        // recreate the file.
        strKey = Application.persistentDataPath + "/" + strKey;
        Debug.Log( ">>>>>>>>>> RMS path:" + strKey );
        
        this.nPosition   = 0;
        bWriteMode       = bWrite;
        hFile            = null;
        this.strKey      = strKey;

        try {
            if ( bWrite ) {
                // Write mode opens no file here; the file is only created in close. The buffer
                // never grows, so writing past RMS_MAX_SIZE throws.
                iobuffer   = new byte[RMS_MAX_SIZE];

                nPosition  = 4; // [0-3] チェックサム分を確保
                nFileSize  = RMS_MAX_SIZE - nPosition;
            }
            else {
                try {
                    // FileMode.Open throws when the file is missing, which the inner catch turns
                    // into false; on success the stream stays open until close.
                    hFile = new FileStream( strKey , FileMode.Open );
                    iobuffer   = new byte[(int) hFile.Length];
                    
                    hFile.Read( iobuffer, 0, iobuffer.Length );
                }
                catch ( Exception ) { // ファイルがない
                    return false;
                }
                
                nFileSize  = iobuffer.Length - 4; /// 最初の4バイトはチェックサム
                
                // Deciphering covers the whole buffer, including the stored checksum, to mirror
                // encryptBuffer.
                decryptBuffer( );
                
                // readInt takes the stored checksum from offset 0 and moves nPosition to 4, so the
                // first value read afterwards starts at the payload.
                if ( readInt() != def.crc( iobuffer, 4, (iobuffer.Length - 4), crcSeed ) ) {
                    close();
                    return false; // チェックサムが合わないのでクローズして改竄を防ぐ
                }
            }
        }
        catch ( Exception ) {
            return false;
        }
        
        return true;
    }
    
    public void close() {
        try {
            if ( bWriteMode ) {
                // FileMode.Create truncates any existing file. The checksum covers bytes 4 to
                // nPosition - 1 and is computed before enciphering, so open can check it after
                // deciphering.
                hFile = new FileStream(strKey,FileMode.Create);
                writeInt( iobuffer, 0, def.crc( iobuffer, 4, (nPosition - 4), crcSeed) );
                encryptBuffer();
                
                // Only nPosition bytes are written, so unused capacity is not stored and a later
                // read sees exactly the checksum plus payload.
                hFile.Write( iobuffer, 0, nPosition );
                hFile.Close();

                hFile        = null;
                iobuffer     = null;
            }
            // Read mode: releases the stream left open by open.
            if ( hFile != null ) {
                hFile.Close();
                hFile    = null;
                iobuffer = null;
            }
        }

        catch ( Exception e ) {
            MyDebug.Log( "RMS.close():" + e );
        }
    }
    
    // 独自アプリ用関数 ==========================================================
    // 復号化関数！
    private void decryptBuffer() {
        // Levels below 2 leave the bytes unchanged.
        if ( SECURE_LEVEL < 2 ) return;
        
        rnd         = new System.Random( (int) otpSeed );

        rnd.NextBytes(otp);
        int keyLen = cipherKey.Length;
        int keySum = 0;
        // Each byte is shifted by a pad byte chosen by the running sum of key bytes masked to
        // 0-255. Byte arithmetic wraps modulo 256, so subtracting here undoes the addition in
        // encryptBuffer. Example: 0x10 with pad 0xF5 is stored as 0x05, and 0x05 - 0xF5 wraps back
        // to 0x10.
        for ( int i = 0; i < iobuffer.Length; i ++ ) {
            byte data =  iobuffer[i];
            keySum    += cipherKey[i % keyLen];
            data      -= otp[keySum & 0xff];
            iobuffer[i] = data;
        }
    }

    // 暗号化関数！(単純に上と逆)
    private void encryptBuffer() {
        if ( SECURE_LEVEL < 2 ) return;
        // Reseeding restarts the same pad sequence that decryptBuffer builds.
        rnd         = new System.Random( (int) otpSeed );

        rnd.NextBytes(otp);
        int keyLen = cipherKey.Length;
        int keySum = 0;
        for ( int i = 0; i < iobuffer.Length; i ++ ) {
            byte data =  iobuffer[i];
            keySum    += cipherKey[i % keyLen];
            data      += otp[keySum & 0xff];
            iobuffer[i] = data;
        }
    }
    // =========================

    // 読みこみメソッド =========================
    public bool readBool() { return (readInt() == 1); } 

    public byte readByte() { return iobuffer[nPosition++]; }


    public int readInt() {
        // Reads a big-endian int at the cursor, the counterpart of writeInt(int).
        int r = readInt( iobuffer, nPosition );
        nPosition += 4;
        return r;
    }

    public short readShort() {
        // The high byte comes first. Example: bytes 0x01 0x02 give 258, while a first byte of 0xFF
        // makes the short negative.
        short r = (short) (iobuffer[nPosition++] << 8);
        r += (short) (iobuffer[nPosition++] & 0xff);
        return r;
    }

    /* 指定位置からbufferを数値として取り出す。 */
    public int readInt( byte[] buffer, int offset ) {
        // Returns 0 when offset is at or past the buffer end.
        if ( buffer.Length <= offset ) {
            return 0;
        }
        
        // Example: bytes 00 00 01 02 give 258.
        int r = (buffer[ offset         ] & 0xff) << 24;
        r  += (buffer[ offset + 1 ] & 0xff) << 16;
        r  += (buffer[ offset + 2 ] & 0xff) << 8;
        r  += (buffer[ offset + 3 ] & 0xff);
        return r;
    }

    public long readLong() {
        long r = 0;
        // Reads eight bytes with the most significant first, shifting by 56 down to 0; this
        // matches writeLong's high int followed by its low int.
        for (int i = 0, sh = 8 * 7; i < 8; i ++, sh -= 8) {
            r |= ((long) ((iobuffer[nPosition++]) & 0xff)) << sh;
        }
        return r;
    }

    public void readIntArray( int[] array ) {
        for ( int idx=0; idx<array.Length; ++idx)
            array[idx] = readInt();
    }

    public void readShortArray( short[] array ) {
        for ( int idx=0; idx<array.Length; ++idx)
            array[idx] = readShort();
    }


    public void readByteArray(byte[] buffer) {
        // Array.Copy throws if fewer than buffer.Length bytes remain.
        System.Array.Copy( iobuffer, nPosition, buffer, 0, buffer.Length );
        nPosition += buffer.Length;
    }
	
    public string readString( int nSize ) {
        // Reads a fixed-width field written by writeString with the same size; the zero padding is
        // not trimmed.
        byte[] tmp = new byte[nSize];
        readByteArray( tmp );
        return System.Text.Encoding.Default.GetString( tmp );
    }

    public string readVarString() {
        int nSize = readInt();
        // A length of 0 means null. writeVarString writes 0 for both null and an empty string, so
        // an empty string reads back as null.
        if ( nSize == 0 )
            return null;
        
        byte[] tmp = new byte[nSize];
        readByteArray( tmp );
        
        // Trim drops leading and trailing whitespace, so such spaces do not survive a round trip.
        return System.Text.Encoding.Default.GetString( tmp ).Trim();
    }

    public string readUTF8VarString() {
        int nSize = readInt();
        if ( nSize == 0 ) return null;
        
        byte[] tmp = new byte[nSize];
        readByteArray( tmp );
        
        // Same length-prefixed layout as readVarString, but decoded as UTF-8; it must pair with
        // writeUTF8VarString because the byte counts differ between encodings.
        return System.Text.Encoding.UTF8.GetString( tmp ).Trim();
    }


    // 書き込みメソッド =======================================================

    public void writeBool( bool b)    { writeInt( b ? 1 : 0 ); }
    public void writeByte( byte c )   { iobuffer[nPosition++] = c; }
    public void writeShort( short c ) { iobuffer[nPosition++] = (byte) ((c >> 8) & 0xff);
        iobuffer[nPosition++] = (byte) (c & 0xff);
    }
    /// <summary>
    /// Writes at the cursor and then advances four bytes; close calls the overload below to place
    /// the checksum at offset 0 without moving the cursor.
    /// </summary>
    public void writeInt( int n )     { writeInt( iobuffer, nPosition, n ); nPosition += 4; }

    public void writeInt( byte[] buffer, int offset, int n ) {
        buffer[offset  + 3] = (byte) ( n        & 0xff);
        buffer[offset  + 2] = (byte) ((n >>  8) & 0xff);
        buffer[offset  + 1] = (byte) ((n >> 16) & 0xff);
        buffer[offset     ] = (byte) ((n >> 24) & 0xff);
    }

    public void writeLong( long l ) {
        // Writes the high 32 bits and then the low 32 bits, giving the 8-byte big-endian layout
        // readLong expects.
        writeInt( ( int ) ( ( l >> 32 ) & 0xffffffff ) );
        writeInt( ( int ) ( l & 0xffffffff ) );
    }

    public void writeIntArray( int[] array ) {
        for (int idx=0; idx<array.Length; ++idx)
            writeInt( array[idx] );
    }

    public void writeShortArray( short[] array ) {
        for (int idx=0; idx<array.Length; ++idx)
            writeShort( array[idx] );
    }

    public void writeByteArray( byte[] buffer ) {
        System.Array.Copy( buffer, 0, iobuffer, nPosition, buffer.Length );
        nPosition += buffer.Length;
    }

    public void writeString( string strData, int nMAX ) {
        byte[] tmp = new byte[nMAX];
        // The field is always nMAX bytes. Shorter text is padded with zero bytes, and longer text
        // is cut at nMAX bytes, possibly in the middle of a character.
        System.Array.Copy(System.Text.Encoding.Default.GetBytes( strData ), 0, tmp, 0, Math.Min( nMAX, System.Text.Encoding.Default.GetByteCount( strData ) ) );
        writeByteArray( tmp );
    }

    public void writeVarString( string strData ) {
        int      nSize = 0;
        byte[]   tmp   = null;

        if ( strData != null ) {
            nSize = System.Text.Encoding.Default.GetByteCount( strData );
            tmp   = new byte[nSize];
            System.Array.Copy(System.Text.Encoding.Default.GetBytes( strData ), 0, tmp, 0, nSize );
        }

        // A 4-byte byte count comes before the text; when it is 0 no bytes follow.
        writeInt( nSize );
        if ( tmp != null && tmp.Length > 0 ) {
            writeByteArray( tmp 	);
        }
    }

    public void writeUTF8VarString( string strData ) {
        int      nSize = 0;
        byte[]   tmp   = null;
        
        if ( strData != null ) {
            // The length is the UTF-8 byte count, not the character count; a character that needs
            // three bytes counts 3.
            tmp      = System.Text.Encoding.UTF8.GetBytes( strData );
            nSize    = tmp.Length;
        }
        
        writeInt( nSize );
        if ( tmp != null && tmp.Length > 0 ) {
            writeByteArray( tmp 	);
        }
    }
}
