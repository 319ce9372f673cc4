namespace TelneVan.Base {
	/// <summary>Interval in which LibDate.DateDiff counts (the Aos parts count days).</summary>
	public enum eDateInterval {
		Day
	}
}
