/*
 * Declares an abstract UnitySingleton subtype that adds no members of its own.
 */
using Soomla;
using Soomla.Store;
using UnityEngine;

namespace ValdaRix.Singletons
{
	public abstract class CodeGeneratedSingleton : UnitySingleton
	{
	}
}
