/*
 * Empty marker component that CoinAnim uses to find its coin objects among its children.
 */
using UnityEngine;

public class UICoinObj : MonoBehaviour
{
}
