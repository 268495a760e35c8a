/*
 * Plain data holders for a user profile and a score entry, with every numeric field stored as a
 * double.
 */
using UnityEngine;

public class FOGUser {
	public double userId;
	public string userName = string.Empty;
	public double xp;
	public string country = string.Empty;
	public double coins;
	public bool isAdmin;
}

public class FOGScore {
	public double userId;
	public string userName = string.Empty;
	public double score;
	public double time;
    public double rank;
}
