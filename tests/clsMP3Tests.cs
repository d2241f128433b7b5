/*
 * Checks the tag reader on temporary files and hand-built 128-byte blocks: reading a file's tail,
 * the error on a short file, decoding every field, and the empty result for a field whose first
 * byte is zero.
 */
using System.IO;
using System.Linq;
using System.Text;
using mp3;
using Xunit;

public class clsMP3Tests
{
    [Fact]
    public void getLast128_returns_the_last_128_bytes_of_a_file()
    {
        string path = Path.GetTempFileName();
        byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
        File.WriteAllBytes(path, data);
        // Of bytes 0 to 299, skipping the first 172 leaves bytes 172 to 299, which are exactly the
        // last 128.
        Assert.Equal(data.Skip(172), new clsMP3().getLast128(path));
        File.Delete(path);
    }

    [Fact]
    public void getLast128_throws_on_a_file_shorter_than_128_bytes()
    {
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, new byte[100]);
        // ThrowsAny also passes for any subtype of IOException.
        Assert.ThrowsAny<IOException>(() => new clsMP3().getLast128(path));
        File.Delete(path);
    }

    [Fact]
    public void getMp3Info_decodes_every_field_of_a_tag()
    {
        // Offsets used here: identifier at 0, title at 3, artist at 33, album at 63, year at 93,
        // comment at 97, then single bytes at 125, 126 and 127; unused bytes stay zero.
        byte[] block = new byte[128];
        Encoding.ASCII.GetBytes("TAG").CopyTo(block, 0);
        new byte[] { 0xD6, 0xD0, 0xCE, 0xC4, 0xB8, 0xE8, 0xC7, 0xFA }.CopyTo(block, 3);  // 中文歌曲 in GB2312
        Encoding.ASCII.GetBytes("Artist").CopyTo(block, 33);
        Encoding.ASCII.GetBytes("Album").CopyTo(block, 63);
        Encoding.ASCII.GetBytes("1999").CopyTo(block, 93);
        Encoding.ASCII.GetBytes("A comment of 28 characters!!").CopyTo(block, 97);
        block[125] = 1; block[126] = 2; block[127] = 17;

        Mp3Info info = new clsMP3().getMp3Info(block);

        Assert.Equal("TAG", info.identify);
        Assert.Equal("中文歌曲", info.Title);
        Assert.Equal("Artist", info.Artist);
        Assert.Equal("Album", info.Album);
        Assert.Equal("1999", info.Year);
        Assert.Equal("A comment of 28 characters!!", info.Comment);
        Assert.Equal(new[] { 1, 2, 17 }, new[] { (int)info.reserved1, info.reserved2, info.reserved3 });
    }

    [Fact]
    public void getMp3Info_gives_an_empty_string_for_a_field_that_starts_with_zero()
    {
        byte[] block = new byte[128];
        // Byte 63, the album's first byte, stays zero, so the album decodes as empty despite the
        // text after it.
        Encoding.ASCII.GetBytes("xyz").CopyTo(block, 64);
        Assert.Equal("", new clsMP3().getMp3Info(block).Album);
    }
}
