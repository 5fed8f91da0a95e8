using System;

namespace Framework
{
	/// <summary>
	/// A manager that GM registers under its concrete type, hands out through GM.Get and disposes
	/// with GM.
	/// </summary>
	public interface IManager : IDisposable
	{
	}
}
