/*
 * Declares a parameterless callback and a callback reporting a scanned user and finger.
 */
using Crestron.SimplSharp;
using TalraTix;
using System.Security.Cryptography;

namespace callerioBionyx
{
	public delegate void EBSP();

	public delegate void LastScan_del( SimplSharpString userName, SimplSharpString userId, short fingerIx );
}
