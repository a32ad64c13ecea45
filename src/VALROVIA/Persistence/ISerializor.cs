namespace VALROVIA.Persistence
{
	/// <summary>
	/// Turns data (dictionaries, lists and plain values) into a T.
	/// </summary>
	public interface ISerializor<T>
	{
		T Serialize(object _Data);
	}
}
