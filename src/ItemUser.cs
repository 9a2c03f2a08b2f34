/*
 * Wraps a server User object in a holder that exposes it as a public field.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;

public class ItemUser  {
	#region Variables
	public User user;
	#endregion

	#region Constructors
	public ItemUser(User user)
    {
	this.user = user;
	}
	#endregion
}
