/*
 * Checks that TextFile reads an encrypted reply back as scenes, arguments and lines, and that
 * def.decryptBuffer undoes def.encryptBuffer over a given byte range.
 */
using System.IO;
using System.Text;
using Xunit;

// The server's replies and the data files are TextFile scenes: `<scene+arg+arg` then lines.
public class TextFileTests
{
	// A reply as the network path reads it: encrypted bytes, decrypted and filtered by TextFile.load.
	[Fact]
	public void EncryptedReplyReadsBackAsScenesArgsAndLines()
	{
		byte[] buf = Encoding.UTF8.GetBytes("<0+2+-7\r\n;<10+3;first line;second &#47& half;<20+1234567890123;tail");
		def.encryptBuffer(buf, 0, buf.Length);
		// The bytes have really changed, so the reads below pass only if load decrypts them.
		Assert.NotEqual("<0+2", Encoding.UTF8.GetString(buf, 0, 4));

		TextFile txt = new TextFile();
		Assert.True(txt.load(new MemoryStream(buf), buf.Length, true, true));

		Assert.True(txt.readScene(0));
		Assert.Equal(2, txt.nParamCount);
		Assert.Equal(2, txt.getIntArg(0));
		Assert.Equal(-7, txt.getIntArg(1));
		// Index 5 is past the two arguments and reads as 0.
		Assert.Equal(0, txt.getIntArg(5));

		Assert.True(txt.readScene(10));
		Assert.Equal(3, txt.getIntArg(0));
		Assert.Equal("first line", txt.readNextLine());
		// The &#47& sequence comes back as a slash.
		Assert.Equal("second / half", txt.readNextLine());
		Assert.Null(txt.readNextLine());

		Assert.True(txt.readScene(20));
		Assert.Equal(1234567890123L, txt.getLongArg(0));
		// A scene number missing from the text makes readScene return false.
		Assert.False(txt.readScene(30));
	}

	[Fact]
	public void DecryptIsTheInverseOfEncryptAtAnyOffset()
	{
		byte[] plain = new byte[300];
		for (int i = 0; i < plain.Length; i++) plain[i] = (byte)(i * 7);
		byte[] buf = (byte[])plain.Clone();
		def.encryptBuffer(buf, 12, 200);
		// Encrypting 200 bytes from offset 12 may change only bytes 12 through 211.
		Assert.Equal(plain[..12], buf[..12]);
		Assert.Equal(plain[212..], buf[212..]);
		Assert.NotEqual(plain[12..212], buf[12..212]);
		def.decryptBuffer(buf, 12, 200);
		Assert.Equal(plain, buf);
	}
}
