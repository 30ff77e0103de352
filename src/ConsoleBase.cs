/*
 * Holds five Inspector-assigned transforms and has no behaviour of its own.
 */
using UnityEngine;

public class ConsoleBase : MonoBehaviour
{
	public Transform left;
	public Transform right;
	public Transform back;
	public Transform bottom;
	public Transform corners;
}
