/*
 * Holds compile-time facts about the build: release type, target platform, architecture and
 * distribution, each an enum whose first value is None. The build timestamp is made from a tick
 * count, the number of 100-nanosecond intervals since the start of year 1.
 */
using System;

/// <summary>
/// Constants related to the build type of the game.
/// The values should match their respective scripting define symbols.
/// </summary>
public static class BuildConstants
{
	/// <summary>
	/// The current version of the game. Should match the symbol.
	/// Used due to the lack of an API for getting a custom version value.
	/// </summary>
	public const string version = "0.7.1";

	/// <summary>
	/// The date of the build. Use this when referring to a BuildConstants-linked build.
	/// Date and time values are linked to the configuration of the actual device that's used to run the game.
	/// </summary>
	public static readonly DateTime buildDate = new DateTime(637614445563127421);

	public enum ReleaseType
	{
		None,
		Release,
		Demo
	}
	/// <summary>
	/// Being const, these values are copied into calling code at compile time, so any branch on
	/// them is fixed for each build.
	/// </summary>
	public const ReleaseType releaseType = ReleaseType.Release;

	public enum Platform
	{
		None,
		PC,
		macOS,
		Android
	}
	public const Platform platform = Platform.Android;

	public enum Architecture
	{
		None,
		Windows_x64,
		macOS,
		Android
	}
	public const Architecture architecture = Architecture.Android;

	public enum Distribution
	{
		None
	}
	public const Distribution distribution = Distribution.None;
}
