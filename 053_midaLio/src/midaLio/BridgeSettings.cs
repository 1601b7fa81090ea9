/*
 * Stores six connection settings: host, user name, API key, port, name and timeout. Each is read
 * and written through a paired Get and Set method with no checks. Nothing sets defaults, so the
 * ints start at zero and the strings at null until set.
 */
namespace midaLio {
	internal sealed class BridgeSettings {
		private string host;

		private string username;

		private string apiKey;

		private int port;

		private string name;

		private int timeout;

		public string GetHost() {
			return host;
		}

		public void SetHost(string value) {
			host = value;
		}

		public string GetUsername() {
			return username;
		}

		public void SetUsername(string value) {
			username = value;
		}

		public string GetApiKey() {
			return apiKey;
		}

		public void SetApiKey(string value) {
			apiKey = value;
		}

		public int GetPort() {
			return port;
		}

		public void SetPort(int value) {
			port = value;
		}

		public string GetName() {
			return name;
		}

		public void SetName(string value) {
			name = value;
		}

		public int GetTimeout() {
			return timeout;
		}

		public void SetTimeout(int value) {
			timeout = value;
		}
	}
}
