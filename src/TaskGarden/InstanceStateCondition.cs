namespace WebAlvetor.TaskGarden
{
	/// <summary>Which pooled instances a recycle request applies to.</summary>
	internal enum InstanceStateCondition
	{
		/// <summary>Only instances that no call is using.</summary>
		Idle = 0,
		/// <summary>Idle instances now, busy ones as soon as their last call ends.</summary>
		AllWhenBecomeIdle = 1,
		/// <summary>Every instance at once, busy or not.</summary>
		All = 2
	}
}
