namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A pair of values held by value; both items may be changed in place.
	/// </summary>
	internal struct WTuple<T1, T2>
	{
		public T1 Item1;
		public T2 Item2;

		public WTuple(T1 item1, T2 item2)
		{
			Item1 = item1;
			Item2 = item2;
		}
	}
}
