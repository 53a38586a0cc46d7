/*
 * Groups four bytes as public fields b1 to b4, and the Serializable attribute lets serializers
 * that honor it store the struct.
 */
using System;
using CodeStage.AntiCheat.Common;

namespace CodeStage.AntiCheat.Common
{
	[Serializable]
	public struct ACTkByte4
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
	}
}
