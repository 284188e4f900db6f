/*
 * Serializable record of a user's id, name and password as strings.
 */
using System;

[Serializable]
public class LoginUserInfo
{
	public string uid;

	public string username;

	public string pwd;
}
