/*
 * Platform service contract with an initialise step and an update hook.
 */
using UnityEngine;

public interface IPlatformServiceHandler
{
	void Init();
	void RunUpdate();
}
