using System;
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.operations.shredmethods
{
	/// <summary>
	/// DoD 5220.22-M (E)
	/// 
	/// According to: http://www.cerberusftp.com/products/datasheets/Disk_Drive_Sanitization_Algorithms.pdf
	/// published by Cerberus.
	/// </summary>
	class DoD_5220_22_M_E : ShredMethod
	{
		/// <summary>
		/// Step 1 writes all zeros and step 2 all ones, so every bit is flipped between the two
		/// passes.
		/// </summary>
		private byte[] step1Pattern = new byte[] { 0x00 };
		private byte[] step2Pattern = new byte[] { 0xFF };

		/// <summary>
		/// Name of this shred method.
		/// </summary>
		public override String Name
		{
			get
			{
				return Resources.shredMethodDoDE;
			}
		}

		/// <summary>
		/// Number of passes (included verifications).
		/// </summary>
		public override int NumberOfPasses
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Fills 'buffer' with shredding patterns appropriate for given step.
		/// </summary>
		/// <param name="buffer">Output buffer</param>
		/// <param name="step">Step number</param>
		/// <exception cref="Exception">Buffer is not initialized</exception>
		public override void FillShredPatternBuffer(byte[] buffer, int step)
		{
			// Steps run from 1 to 3; any other value leaves the buffer untouched.
			switch (step)
			{
				case 1:
					FillBufferWithConst(buffer, step1Pattern);
					break;
				case 2:
					FillBufferWithConst(buffer, step2Pattern);
					break;
				case 3:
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
			// Only step 3 refills, since the constant patterns need no change between chunks.
			if (step == 3)
			{
				rng.GetBytes(buffer);
			}
		}
	}
}
