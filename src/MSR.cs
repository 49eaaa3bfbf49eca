/*
 * Downloads a packed resource file and a version text into persistent storage, then reads the
 * packed file as a header of little-endian offsets followed by asset bundles. writeAssetBundle
 * runs first, and nFileCheck reaches 99 once a usable local copy exists. initialize then reads the
 * offset table and starts a chain of coroutines in which each finished bundle starts the next. The
 * chain ends by closing the stream and setting bLoaded. lPos tracks the stream position shared
 * between these reads.
 */
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;

public class MSR : MonoBehaviour {
    public const int BG = 0, H = 1, M = 2, T = 3, S = 4, S_1 = 5, S_2 = 6, FK = 7;
    FileStream hFile;
    /// <summary>
    /// offset[i] is where bundle i starts and offset[i+1] where it ends, so the table has one more
    /// entry than there are bundles.
    /// </summary>
    int[] offset;
    int lPos;
    int nSize;
    /// <summary>
    /// Static, so once it is set, initialize on any instance returns true at once without reading
    /// the file.
    /// </summary>
    public static bool bLoaded = false;

    string strFile = string.Empty;
    string strFileName;
    string strVerFile;
    AssetBundle[] assetBundle;

    public bool bWriteFile;
    public int nTotalSize;

    public WWW www;
    /// <summary>
    /// 0 means not checked, 1 means the packed file must be downloaded, and 99 means the local copy
    /// is usable.
    /// </summary>
    public int nFileCheck;
    /// <summary>
    /// Counts the bundles the chain has finished and picks the index that loads next.
    /// </summary>
    int nCount;

    void Start()
    {
        if (def.isKakaoApp())
            def.strMsrName += "FK";
        strFileName = def.strMsrName + ".msr";
        strVerFile = def.strMsrName + ".txt";
    }

    public void writeAssetBundle()
    {
        nFileCheck = 0;
        StartCoroutine(WriteAssetBundle());
    }

    IEnumerator WriteAssetBundle()
    {
        yield return new WaitForSeconds(0.1f);
        string strUrl = "http://resources.example/CardSam/";
        WWW wwwVer = new WWW(strUrl + strVerFile);
        yield return wwwVer;
        if (null != wwwVer.error)
        {
            if (FileIO.exists(strVerFile))
                nFileCheck = 99; // 다운로드는 실패했지만 기존 파일을 이용한다.

            else
                Ctrl.theMainApp.serverError();
            yield break;
        }

        string s = wwwVer.text;
        // The first line is the version string and the second line is the expected byte size of
        // the packed file.
        string[] strLines = Regex.Split(s, "\r\n");

        if (nFileCheck == 0)
        {
            nTotalSize = int.Parse(strLines[1]);
            if (FileIO.exists(strVerFile))
            {
                // check version
                FileIO file = new FileIO();
                file.open(strVerFile, false);
                string strVer = file.readAll();
                file.close();
                file = null;

                if (strVer != strLines[0])
                    nFileCheck = 1;
                else
                    nFileCheck = 99;

                // check file size
                FileInfo fi = new FileInfo(Application.persistentDataPath + "/" + strFileName);
                // Even when the version matches, a missing file or a length different from the
                // published size forces a fresh download.
                if (nFileCheck == 99)
                {
                    if (!fi.Exists || nTotalSize != fi.Length)
                        nFileCheck = 1;
                }
                fi = null;
            }
            else
            {
                writeVer(strLines[0]);
                nFileCheck = 1;
            }
        }

        if (nFileCheck == 1)
        {
            // An existing www request is reused, so a download already started is awaited rather
            // than restarted; the random query value makes each new request URL differ.
            if (null == www)
                www = new WWW(strUrl + strFileName + "?t=" + Random.value);

            yield return www;
            if (null != www.error)
            {
                Ctrl.theMainApp.serverError();
                yield break;
            }

            // FileMode.Create truncates any existing file before the downloaded bytes are written.
            FileStream f = new FileStream(Application.persistentDataPath + "/" + strFileName, FileMode.Create);
            f.Write(www.bytes, 0, www.bytes.Length);
            f.Close();

            // write version
            writeVer(strLines[0]);

            www = null;
            nFileCheck = 99;
        }
    }

    void writeVer(string strVer)
    {
        // Deletes the packed and version files under fixed names chosen by the same build check as
        // Start, then writes the new version.
        if (def.isKakaoApp())
        {
            FileIO.delete("CardSamResFK_IOS.msr");
            FileIO.delete("CardSamResFK_IOS.txt");
        }
        else
        {
            FileIO.delete("CardSamRes.msr");
            FileIO.delete("CardSamRes.txt");
        }

        // write version
        FileIO file = new FileIO();
        file.open(strVerFile, true);
        file.write(strVer);
        file.close();
    }

    public int getSize()
    {
        // nSize counts offsets, which is one more than the number of bundles, so this returns the
        // bundle count.
        return nSize - 1;
    }

    bool openFile(string fn)
    {
        if (!File.Exists(Application.persistentDataPath + "/" + fn))
        {
            return false;
        }

        hFile = new FileStream(Application.persistentDataPath + "/" + fn, FileMode.Open);
        return true;
    }

    public bool initialize(string fn)
    {
        if (bLoaded)
            return true;

        strFile = fn + ".msr";
        try
        {
            if (false == openFile(strFile))
            {
                return false;
            }
            // The header's first int is the bundle count; a count of 3 gives nSize 4, an
            // AssetBundle array of 3 and 4 offsets read next.
            nSize = readInt() + 1;
            assetBundle = new AssetBundle[getSize()];
            offset = new int[nSize];
            for (int i = 0; i < nSize; i++)
            {
                offset[i] = readInt();
            }
        }
        catch
        {
            // Any read failure closes the stream and reports false.
            Close();
            return false;
        }
        // lPos records offset[0] as the current stream position; GetAssetBundle seeks only when a
        // bundle start differs from lPos.
        lPos = offset[0];

        LoadAssetBundle(0);

        return true;
    }

    public AssetBundle Get(int nIdx)
    {
        if (null == assetBundle) return null;
        return assetBundle[nIdx];
    }

    IEnumerator GetAssetBundle(int nIndex, byte[] buffer)
    {
        // A forward move seeks directly, and a backward move reopens the file and then seeks; when
        // lPos already equals the start, no seek happens.
        if (lPos <= offset[nIndex])
        {
            if (lPos < offset[nIndex])
                hFile.Seek(lPos = offset[nIndex], SeekOrigin.Begin);
        }
        else
        {
            hFile.Close();
            hFile = null;
            openFile(strFile);
            hFile.Seek(lPos = offset[nIndex], SeekOrigin.Begin);
        }

        int nReadTotal = 0, nRead;
        do
        {
            // Reads in pieces, yielding a frame after each read, until the buffer is full or Read
            // returns 0.
            nReadTotal += nRead = hFile.Read(buffer, nReadTotal, buffer.Length - nReadTotal);
            yield return null;
        } while (0 < nRead && nReadTotal < buffer.Length);

        AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(buffer);
        yield return acr;

        assetBundle[nIndex] = acr.assetBundle; //다시 초기화
        // After a full read the stream sits at the end of this bundle, which is the start of the
        // next.
        lPos = offset[nIndex + 1];
        // nCount advances whichever index just finished, so bundles load in order 0, 1, 2 and so
        // on; the last one closes the stream and sets bLoaded.
        if (++nCount < getSize())
        {
            LoadAssetBundle(nCount);
        }
        else
        {
            Close();

            bLoaded = true;
        }
    }

    public void LoadAssetBundle(int nIndex)
    {
        // Out-of-range or already loaded indices are skipped; the buffer size is the gap between
        // consecutive offsets, so offsets 100 and 350 give 250 bytes.
        if (nIndex >= getSize() || null != assetBundle[nIndex]) return;

        byte[] buffer = new byte[offset[nIndex + 1] - offset[nIndex]];
        StartCoroutine(GetAssetBundle(nIndex, buffer));
    }

    public Texture2D LoadTexture2D(int nIndex, string name)
    {
        if (null == assetBundle || null == assetBundle[nIndex]) return null;
        return assetBundle[nIndex].Load(name) as Texture2D;
    }

    public int readInt()
    {
        // Builds the value little-endian: the bytes 0x10 0x00 0x00 0x00 give 16.
        int x = hFile.ReadByte();
        x |= hFile.ReadByte() << 8;
        x |= hFile.ReadByte() << 16;
        x |= hFile.ReadByte() << 24;
        return x;
    }

    public void Close()
    {
        // Fields are cleared only while a stream is open, so a second call does nothing.
        if (null != hFile)
        {
            offset = null;
            hFile.Close();
            hFile = null;
            strFile = null;
        }
    }
}
