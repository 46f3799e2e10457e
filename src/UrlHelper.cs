/*
 * Turns a string into a readable stream of its UTF-8 bytes.
 */
using System.IO;
using System.Text;

public static class UrlHelper
{
	public static Stream ToStream(string source)
	{
		return new MemoryStream(Encoding.UTF8.GetBytes(source));
	}
}
