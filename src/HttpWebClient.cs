/*
 * Performs a synchronous GET, through HttpProxy when it is set and with no proxy otherwise, and
 * returns the response body as a stream.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace libmpv.HttpWeb
{
	public sealed class HttpWebClient : IDisposable
	{
		private HttpClient client;

		private HttpResponseMessage response;

		public string Accept;

		public IWebProxy HttpProxy;

		public Stream GetStream(string url)
		{
			HttpClientHandler handler = new HttpClientHandler();
			handler.Proxy = HttpProxy;
			handler.UseProxy = HttpProxy != null;
			client = new HttpClient(handler);
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
			request.Headers.TryAddWithoutValidation("Accept", Accept);
			// Returns once the headers arrive, so the body streams in; the stream works only until
			// Dispose releases the response.
			response = client.Send(request, HttpCompletionOption.ResponseHeadersRead);
			response.EnsureSuccessStatusCode();
			return response.Content.ReadAsStream();
		}

		public void Dispose()
		{
			response?.Dispose();
			client?.Dispose();
		}
	}
}
