/*
 * Reads or writes one text file under the app's persistent data folder. Each open call chooses a
 * reader or a writer, and close shuts whichever kind the last open chose.
 */
using System;
using System.IO;
using UnityEngine;

public class FileIO
{
	protected	 StreamReader	sr;
	protected StreamWriter	sw;

	bool bW;
	char[] buffer;

	public FileIO()
	{
	}

	public  bool open(string strFileName,bool bWrite=false)
	{
		strFileName = Application.persistentDataPath+"/"+strFileName;
		// Write mode replaces any existing file and lets open errors propagate. Only read mode
		// catches IOException and returns false.
		if(bWrite){
			sw		= new StreamWriter(strFileName);
			bW=true;
			return true;
		}
		try{
			sr		= new StreamReader(strFileName);
		}catch(IOException e){
			MyDebug.Log("[ERROR] open file failed. : " + e.ToString());
			return false;
		}
		bW=false;

		return true;
	}

	public static bool exists( string strFileName )
	{
		return File.Exists( Application.persistentDataPath+"/"+strFileName );
	}

	public static void delete(string strFileName)
	{
		File.Delete( Application.persistentDataPath+"/"+strFileName );
	}

	public  void close()
	{
		// Errors from closing are swallowed, so close does not throw even when the stream was
		// never opened.
		try{
			if(bW){
				sw.Close();
			}else{
				sr.Close();
			}
		}catch(Exception) { }

	}

	public  void write(string s)
	{
		sw.Write(s);
	}

	public  string readAll()
	{
		return sr.ReadToEnd();
	}
}
