/*
 * Decodes the last 128 bytes of the file named in the first argument as an MP3 tag and prints each
 * field.
 */
using System;
using mp3;

clsMP3 reader = new clsMP3();
Mp3Info info = reader.getMp3Info(reader.getLast128(args[0]));
Console.WriteLine(info.identify);
Console.WriteLine(info.Title);
Console.WriteLine(info.Artist);
Console.WriteLine(info.Album);
Console.WriteLine(info.Year);
Console.WriteLine(info.Comment);
Console.WriteLine((int)info.reserved1);
Console.WriteLine((int)info.reserved2);
Console.WriteLine((int)info.reserved3);
