/*
 * Callback signatures for results: a variadic string list, a purchase item, a login flag, server
 * info, no arguments, or a purchase outcome with a failure code.
 */
using System;

#region Delegate

#region OneParam
public delegate void EventResult(params string[] strs);
#endregion

#region WithPayItem

public delegate void EventResultWithPayItem(BuyData payItem);

public delegate void EventResultForLogin(bool result);

public delegate void EventResultWithServerInfo(ServerInfo info);

public delegate void EventResultNoParam();

public delegate void EventResultWithPayItemResult(BuyData payItem, bool success, string failCode);
#endregion

#endregion
