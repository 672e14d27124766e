/*
 * Two load-time results: Success is zero and Reload is one.
 */
using UnityEngine;


public enum eLoadTimeResultType
{
    Success,
    Reload,
}
