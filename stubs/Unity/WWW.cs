// Stand-in for Unity's WWW and WWWForm (Unity is not rebuilt): a real request with HttpClient, which follows
// the http_proxy setting; a failure goes into error instead of throwing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	// yielded from a coroutine, it waits until the answer is in, as Unity's CustomYieldInstruction does
	public class WWW : IEnumerator, IDisposable
	{
		readonly Task request;
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text => Encoding.UTF8.GetString(bytes);

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form) => request = Send(url, form);

		async Task Send(string url, WWWForm form)
		{
			try
			{
				using HttpClient client = new HttpClient();
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool MoveNext() => !request.IsCompleted;
		public object Current => null;
		public void Reset() { }
		public void Dispose() { }
	}
}
