using System.Collections.Generic;

/// <summary>
/// A class that JSONRequest reads and writes as JSON: T is the class itself.
/// </summary>
public interface JSONInter<T>
{
	T Deserialize(Dictionary<string, object> _data);
	Dictionary<string, object> GenerateDico();
}
