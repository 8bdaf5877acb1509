/*
 * Callback signature for a successful call, with the same two string parameters.
 */
using UnityEngine;

public delegate void ApiSuccessEventHandler(string methodName, string data);
