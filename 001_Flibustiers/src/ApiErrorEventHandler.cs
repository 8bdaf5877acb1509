/*
 * Callback signature for a failed call, passing a method name and string data.
 */
using UnityEngine;

public delegate void ApiErrorEventHandler(string methodName, string data);
