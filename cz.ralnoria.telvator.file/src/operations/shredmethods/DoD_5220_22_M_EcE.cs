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
		private byte[] step1Pattern;
		private byte[] step4Pattern;
		private byte[] step5Pattern;
		private byte[] step2Pattern;
		private byte[] step6Pattern;

		/// <summary>
		/// Prepares data which are used for overwriting the file.
		/// </summary>
		/// <param name="rng">Random generator</param>
		public override void Init(System.Security.Cryptography.RandomNumberGenerator rng)
		{
			base.Init(rng);

			// One draw of three bytes supplies all independent constants, so each Init call gives
			// new step1Pattern, step4Pattern and step5Pattern.
			byte[] temp = new byte[3];

			rng.GetBytes(temp);
			step1Pattern = new byte[] { temp[0] };
			step4Pattern = new byte[] { temp[1] };
			step5Pattern = new byte[] { temp[2] };
			// Step 2 writes the bitwise complement of step 1, e.g. step1Pattern = 0x3C gives step2Pattern = 0xC3, so
			// every bit is flipped between passes.
			step2Pattern = new byte[] { (byte)~step1Pattern[0] };
			// Step 6 complements step 5 in the same way.
			step6Pattern = new byte[] { (byte)~step5Pattern[0] };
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
					FillBufferWithConst(buffer, step1Pattern);
					break;
				case 2:
					FillBufferWithConst(buffer, step2Pattern);
					break;
				case 3:
					rng.GetBytes(buffer);
					break;
				case 4:
					FillBufferWithConst(buffer, step4Pattern);
					break;
				case 5:
					FillBufferWithConst(buffer, step5Pattern);
					break;
				case 6:
					FillBufferWithConst(buffer, step6Pattern);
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
