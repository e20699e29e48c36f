using System;
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.operations.shredmethods
{
	/// <summary>
	/// DoD 5220.22-M (ECE)
	/// 
	/// According to: http://www.cerberusftp.com/products/datasheets/Disk_Drive_Sanitization_Algorithms.pdf
	/// published by Cerberus.
	/// </summary>
	class DoD_5220_22_M_EcE : ShredMethod
	{
		/// <summary>
		/// Name of this shred method.
		/// </summary>
		public override String Name
		{
			get
			{
				return Resources.shredMethodDoDEcE;
			}
		}

		/// <summary>
		/// Number of passes (included verifications).
		/// </summary>
		public override int NumberOfPasses
		{
			get
			{
				return 7;
			}
		}

		/// <summary>
		/// Pass patterns named by the step that writes them; each is a single byte repeated across
		/// the buffer.
		/// </summary>
		private byte[] r1;
		private byte[] r4;
		private byte[] r5;
		private byte[] r2;
		private byte[] r6;

		/// <summary>
		/// Prepares data which are used for overwriting the file.
		/// </summary>
		/// <param name="rng">Random generator</param>
		public override void Init(System.Security.Cryptography.RandomNumberGenerator rng)
		{
			base.Init(rng);

			// One draw of three bytes supplies all independent constants, so each Init call gives
			// new r1, r4 and r5.
			byte[] temp = new byte[3];

			rng.GetBytes(temp);
			r1 = new byte[] { temp[0] };
			r4 = new byte[] { temp[1] };
			r5 = new byte[] { temp[2] };
			// Step 2 writes the bitwise complement of step 1, e.g. r1 = 0x3C gives r2 = 0xC3, so
			// every bit is flipped between passes.
			r2 = new byte[] { (byte)~r1[0] };
			// Step 6 complements step 5 in the same way.
			r6 = new byte[] { (byte)~r5[0] };
		}

		/// <summary>
		/// Fills 'buffer' with shredding patterns appropriate for given step.
		/// </summary>
		/// <param name="buffer">Output buffer</param>
		/// <param name="step">Step number</param>
		/// <exception cref="Exception">Buffer is not initialized</exception>
		public override void FillShredPatternBuffer(byte[] buffer, int step)
		{
			// Steps run from 1 to 7; any other value leaves the buffer unchanged.
			switch (step)
			{
				case 1:
					FillBufferWithConst(buffer, r1);
					break;
				case 2:
					FillBufferWithConst(buffer, r2);
					break;
				case 3:
					rng.GetBytes(buffer);
					break;
				case 4:
					FillBufferWithConst(buffer, r4);
					break;
				case 5:
					FillBufferWithConst(buffer, r5);
					break;
				case 6:
					FillBufferWithConst(buffer, r6);
					break;
				case 7:
					rng.GetBytes(buffer);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Updates patterns' buffer.
		/// </summary>
		/// <param name="buffer">Output buffer</param>
		/// <param name="step">Step number</param>
		/// <exception cref="Exception">Buffer is not initialized</exception>
		public override void UpdateShredPatternBuffer(byte[] buffer, int step)
		{
			// Only the random steps need fresh bytes per chunk, because the constant passes
			// already hold their pattern.
			if (step == 3 || step == 7)
			{
				rng.GetBytes(buffer);
			}
		}
	}
}
