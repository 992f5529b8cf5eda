/*
 * Serializable license record: order reference, licensee, type and optional expiry are fixed at
 * construction, and only the description can change, through an internal setter. All properties
 * return the stored fields unchanged.
 */
using System;

namespace WebAlvetor.TaskGarden
{
	[Serializable]
	internal sealed class License
	{
		internal License(string orderRef, string licensee, LicenseType type, DateTime? expiry)
		{
			_orderRef = orderRef;
			_type = type;
			_expiry = expiry;
			_licensee = licensee;
		}

		internal const int kStructureVersion = 1;

		public string Description
		{
			get { return _description; }
			internal set { _description = value; }
		}
		public string OrderRef
		{
			get { return _orderRef; }
		}
		public string Licensee
		{
			get { return _licensee; }
		}
		public LicenseType Type
		{
			get { return _type; }
		}
		public DateTime? Expiry
		{
			get { return _expiry; }
		}

		private readonly string _orderRef;
		private readonly string _licensee;
		private readonly LicenseType _type;
		private readonly DateTime? _expiry;
		private string _description;
	}
}
