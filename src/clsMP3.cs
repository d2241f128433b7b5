/*
 * Reads the last 128 bytes of a file and splits them into fixed-width fields: a 3-character
 * identifier, title, artist, album, year, comment and three single-byte reserved values.
 * getLast128 supplies the bytes, and getMp3Info walks them in order with a running offset. Each
 * text field is decoded as GB2312 and cut at its first NUL.
 */
using System;
using System.Text;
using System.IO;
namespace mp3
{
    public class clsMP3
    {
        /// <summary>
        /// Runs once before the class is first used, so the provider is registered before any
        /// byteToString call asks for GB2312.
        /// </summary>
        static clsMP3()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);  //.NET 需注册后才有 GB2312
        }

        /// <summary>
        /// Files shorter than 128 bytes make the seek fail, because it would move before the start
        /// of the stream.
        /// </summary>
        public byte[] getLast128(string FileName)
        {
            using FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
            fs.Seek(-128L, SeekOrigin.End);
            byte[] Info = new byte[128];
            fs.Read(Info, 0, 128);
            fs.Close();  //得到文件最后128字节的内容
            return Info;
        }

        /// <summary>
        /// Byte offsets are identifier 0–2, title 3–32, artist 33–62, album 63–92, year 93–96,
        /// comment 97–124 and reserved 125–127, so Info must hold at least 128 bytes.
        /// </summary>
        public Mp3Info getMp3Info(byte[] Info)
        {

            Mp3Info mp3 = new Mp3Info();
            string identity=null;        //读出标识符，应该为“TAG”三个字母，这三字母之后才存储有歌曲信息
            int about = 0;
            int location = 0;    //记录读取到128字节的哪一个字符
            for (int j = location; j < location + 3; j++)
            {
                identity += (((char)Info[j])).ToString();
                about++;
            }
            // The variable about carries the running offset across all fields, and location is
            // reset to it before each copy loop; for example, the title loop starts at 3.
            location = about;    //记录读取到哪一个字符
            mp3.identify = identity;
            identity = null;

            byte[] buffer = new byte[30];
            int number = 0;

            for (int j = location; j < location + 30; j++)
            {

                buffer[number] = Info[j];
                about++;
                number++;
            }
            location = about;
            mp3.Title = byteToString(buffer);
            identity = null;
            number = 0;


            byte[] buffer2 = new byte[30];
            for (int j = location; j < location + 30; j++)
            {

                buffer2[number] = Info[j];
                about++;
                number++;
            }
            location = about;
            mp3.Artist = byteToString(buffer2);
            identity = null;
            number = 0;

            byte[] buffer3 = new byte[30];
            for (int j = location; j < location + 30; j++)
            {

                buffer3[number] = Info[j];
                about++;
                number++;
            }
            location = about;
            mp3.Album = byteToString(buffer3);
            identity = null;
            number = 0;

            byte[] buffer4 = new byte[4];
            for (int j = location; j < location + 4; j++)
            {

                buffer4[number] = Info[j];
                about++;
                number++;
            }
            location = about;
            mp3.Year = byteToString(buffer4);
            identity = null;
            number = 0;

            byte[] buffer5 = new byte[28];
            for (int j = location; j < location + 28; j++)
            {

                buffer5[number] = Info[j];
                about++;
                number++;
            }
            location = about;
            mp3.Comment = byteToString(buffer5);
          
            // Post-increment takes bytes 125, 126 and 127 in turn, casting each straight to char
            // without decoding.
            mp3.reserved1 = ((char)Info[about++]);
            mp3.reserved2 = ((char)Info[about++]);
            mp3.reserved3 = ((char)Info[about++]);
            return mp3;
        }

        private string byteToString(byte[] b)
        {
            //数组转换
            String temp = Encoding.GetEncoding("GB2312").GetString(b);
            // Cuts at the first NUL, so "Song\0\0…" becomes "Song"; with no NUL the whole decoded
            // text is kept, trailing spaces included.
            temp=temp.Substring(0, temp.IndexOf('\0') >= 0 ? temp.IndexOf('\0') : temp.Length);
            return temp;
        }
 
    }
    
        /// <summary>
        /// Holds the decoded fields that getMp3Info returns by value.
        /// </summary>
        public struct Mp3Info
        {
            public char reserved1;
            public char reserved2;
            public char reserved3;
            public string identify;
        public string Title;
        public string Artist;
        public string Album;
        public string Year;
        public string Comment;
        }
    
}
