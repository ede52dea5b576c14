namespace zalvoLix.Utl3Manager
{
	/// <summary>
	/// What a left mouse button drag or click does in the dataset graph
	/// </summary>
	public enum enmLeftButtonMode
	{
		SelectSampleSingle,
		SelectSampleRectangle,
		ZoomToRectangle
	}
}
