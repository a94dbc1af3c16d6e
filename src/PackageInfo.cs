/*
 * Plain data holder of public fields, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PackageInfo
{
	public long firstInstallTime;

	public long lastUpdateTime;

	public string packageName;

	public int versionCode;

	public string versionName;
}
