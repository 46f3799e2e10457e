using System.IO;
using System.Text;

public static class UrlHelper
{
	public static Stream oa(string source)
	{
		return new MemoryStream(Encoding.UTF8.GetBytes(source));
	}
}
