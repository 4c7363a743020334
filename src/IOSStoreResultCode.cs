/*
 * Result code constant that marks a successful store operation.
 */
using UnityEngine;

public class IOSStoreResultCode  {
	public const int STATUS_OK							= 0;
}
