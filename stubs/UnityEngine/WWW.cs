// Stand-in for the engine (UnityEngine): a real HTTP request (GET, or form POST) run in the background. Not the engine itself.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		internal readonly Task task;
		string body = "", fault;

		public WWW(string url) => task = Fetch(url, null);

		public WWW(string url, WWWForm form) => task = Fetch(url, form);

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				using HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode)
					fault = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				fault = e.Message;
			}
		}

		public bool isDone => task.IsCompleted;

		/// <summary>Null on success, else the HTTP status or the failure.</summary>
		public string error => task.IsCompleted ? fault : null;

		public string text => task.IsCompleted ? body : "";

		public void Dispose()
		{
		}
	}
}
