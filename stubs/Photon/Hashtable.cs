// Stand-in for Photon's ExitGames.Client.Photon types used by the game: Hashtable (room properties) and StatusCode.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's property table: a Dictionary whose indexer answers null for a missing key.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable()
		{
		}

		public Hashtable(int capacity) : base(capacity)
		{
		}

		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}

		public object Clone()
		{
			Hashtable copy = new Hashtable(Count);
			foreach (KeyValuePair<object, object> pair in this)
			{
				copy.Add(pair.Key, pair.Value);
			}
			return copy;
		}

		public override string ToString()
		{
			StringBuilder text = new StringBuilder("{");
			foreach (KeyValuePair<object, object> pair in this)
			{
				if (text.Length > 1) text.Append(", ");
				text.Append(pair.Key).Append('=').Append(pair.Value);
			}
			return text.Append('}').ToString();
		}
	}

	/// <summary>Status codes of the Photon peer (passed to OnFailedToConnectToPhoton).</summary>
	public enum StatusCode
	{
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
	}
}
