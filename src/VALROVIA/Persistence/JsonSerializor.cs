/*
 * Turns data into compact, unindented JSON text through MiniJSON.
 */
namespace VALROVIA.Persistence
{
	public class JsonSerializor : ISerializor<string>
	{
		public string Serialize(object _Data)
		{
			return MiniJSON.Json.Serialize(_Data, false);
		}
	}
}
