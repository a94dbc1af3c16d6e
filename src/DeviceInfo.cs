/*
 * Plain data holder of public fields, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DeviceInfo
{
	public string CODENAME;

	public string INCREMENTAL;

	public string RELEASE;

	public int SDK;
}
