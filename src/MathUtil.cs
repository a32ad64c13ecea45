namespace Framework
{
	public class MathUtil
	{
		/// <summary>
		/// _V brought within [_Min, _Max].
		/// </summary>
		public static int Within(int _V, int _Min, int _Max)
		{
			return _V < _Min ? _Min : (_V > _Max ? _Max : _V);
		}
	}
}
