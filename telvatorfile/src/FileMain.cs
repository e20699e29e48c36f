using System;
using System.Collections.Generic;
using System.Text;

using System.Security.Cryptography.X509Certificates;

using cz.ralnoria.telvator.utils.cmdline;
using cz.ralnoria.telvator.file.operations;
using cz.ralnoria.telvator.file.crypto;
using cz.ralnoria.telvator.file.io;

namespace cz.ralnoria.telvator.file
{
	internal class FileMain
	{
		CmdParameters parameters;

		CmdParameter paramHelp, paramEncrypt, paramDecrypt, paramSource, paramDestination;
		CmdParameter paramAlgorithm, paramCertificates, paramOverwrite, paramKeepZip;


		private FileMain()
		{
			parameters = new CmdParameters();
			paramHelp = parameters.AddParameter('h', "help", false);
			paramEncrypt = parameters.AddParameter('e', "encrypt", false);
			paramDecrypt = parameters.AddParameter('d', "decrypt", false);
			paramSource = parameters.AddParameter('s', "source", true);
			paramSource.MultipleOccurrences = true;
			paramDestination = parameters.AddParameter('t', "destination", true);
			paramAlgorithm = parameters.AddParameter('a', "algorithm", true);
			paramCertificates = parameters.AddParameter('c', "certificate", true);
			paramCertificates.MultipleOccurrences = true;
			paramOverwrite = parameters.AddParameter('o', "overwrite", false);
			paramKeepZip = parameters.AddParameter('z', "keep-zip-file", false);
		}

		/// <summary>
		/// Vytiskne na zadaný proud nápovědu k programu.
		/// </summary>
		/// <param name="wr">Proud, na který bude vytištěna nápověda.</param>
		private void PrintHelp(System.IO.TextWriter wr)
		{
			// Úvodní řádek (popis programu).
			wr.WriteLine(Properties.Resources.txtUsage);

			foreach (CmdParameter paramInfo in this.parameters.All)
			{
				string paramDesc = null;
				StringBuilder sb = new StringBuilder();

				sb.Append("  ");
				if (paramInfo.ShortName != 0)
				{
					sb.Append('-');
					sb.Append(paramInfo.ShortName);

					if (paramInfo.LongName != null)
					{
						sb.Append(" [ --");
						sb.Append(paramInfo.LongName);
						sb.Append(" ]");
					}

					// The description is looked up as "txtParamInfo_" plus the short name, so a
					// new parameter needs a resource named that way; a long-only parameter gets no
					// description.
					paramDesc = Properties.Resources.ResourceManager.GetString("txtParamInfo_" + paramInfo.ShortName, global::cz.ralnoria.telvator.file.Properties.Resources.Culture);
				}
				else if (paramInfo.LongName != null)
				{
					sb.Append("--");
					sb.Append(paramInfo.LongName);
				}

				// Dorovnání mezerami.
				for (int i = sb.Length; i < 25; i++) sb.Append(' ');

				if (paramDesc != null)
				{
					sb.Append(paramDesc);
				}

				wr.WriteLine(sb.ToString());
			}

			wr.WriteLine();
			wr.WriteLine(Properties.Resources.txtSampleEncryption);
			wr.WriteLine();
			wr.WriteLine(Properties.Resources.txtSampleDecryption);
		}

		/// <summary>
		/// Metoda je volána v okamžiku, kdy program program zjistí, že zadané argumenty jsou chybné.
		/// Jako hlášení o chybě se použije zadaný text, nápověda.
		/// </summary>
		/// <param name="message">Chybové hlášení.</param>
		private void ParamsError(string message)
		{
			Console.Error.WriteLine(message);
			PrintHelp(Console.Error);

			System.Environment.ExitCode = 128;
		}

		/// <summary>
		/// Ziskání cesty k adresáři k uložení výstupu.
		/// </summary>
		/// <returns>Zadaný adresář, nebo aktuální adresář.</returns>
		private string GetOutputDir()
		{
			if (paramDestination.IsPresent)
			{
				// Combine returns the second path unchanged when it is rooted, so an absolute -t
				// is used as is and a relative one is taken from the current directory.
				return System.IO.Path.Combine(Environment.CurrentDirectory, paramDestination.Arguments[0]);
			}

			return Environment.CurrentDirectory;
		}

		/// <summary>
		/// Z textového řetězcce vrací třidu reprezentující šifrovací algoritmus reprezentovaný textem.
		/// </summary>
		/// <param name="algName">Textový řetězec, může to být: AES, 3des, RC2 (nezáleží na velikosti)</param>
		/// <returns>Hodnota výčtu CmsEncryptionAlgorithm.</returns>
		private CmsEncryptionAlgorithm GetAlgorithm(string algName)
		{
			// The comparison ignores case, so "AES", "aes" and "Aes" all give Aes256.
			if (algName.Equals("aes", StringComparison.CurrentCultureIgnoreCase))
			{
				return CmsEncryptionAlgorithm.ALG_AES;
			}
			else if (algName.Equals("3des", StringComparison.CurrentCultureIgnoreCase))
			{
				return CmsEncryptionAlgorithm.ALG_3DES;
			}
			else if (algName.Equals("rc2", StringComparison.CurrentCultureIgnoreCase))
			{
				return CmsEncryptionAlgorithm.ALG_RC2;
			}

			// The exception message is shown by Run as a parameter error, followed by the help
			// text.
			throw new Exception(Properties.Resources.exParamUnknownAlg);
		}


		private bool AskUserToOverwriteFile(string fullPath, out bool useForAllFiles)
		{
			while (true)
			{
				System.Console.Write(Properties.Resources.msgOverwriteFile);
				string response = System.Console.ReadLine();

				// Answers are compared exactly, case included, with the localized resource
				// strings, so "y" does not match "Y" and the loop asks again until an exact match.
				if (response == Properties.Resources.charYes)
				{
					useForAllFiles = false;
					return true;
				}
				else if (response == Properties.Resources.charNo)
				{
					useForAllFiles = false;
					return false;
				}
				else if (response == Properties.Resources.charAll)
				{
					// Both "all" and "none" set useForAllFiles, so the caller can reuse the
					// decision for later files without asking again.
					useForAllFiles = true;
					return true;
				}
				else if (response == null || response == Properties.Resources.charNone)
				{
					useForAllFiles = true;
					return false;
				}

				Console.Error.Write(Properties.Resources.msgBadAnswer);
			}
		}

		/// <summary>
		/// automatické generováni jmen pro šifrované soubory
		/// </summary>
		/// <param name="inputFiles">seznam souvovů určených k zašifrování</param>
		private string GetAutoEncryptedFileName(List<string> inputFiles)
		{
			// With more than one input, or a folder, the inputs are zipped first, so the name gets
			// ".zip.ok7"; with one file "report.docx" gives "report.docx.ok7". The name always comes
			// from the first input, a trailing separator left out.
			string first = inputFiles[0].TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
			string ext = inputFiles.Count > 1 || System.IO.Directory.Exists(first) ? ".zip.ok7" : ".ok7";
			return System.IO.Path.GetFileName(first) + ext;
		}


		/// <summary>
		/// Vytvoří objekt operace šifrování z argumentů programu.
		/// </summary>
		private EncryptionOperation Encryption()
		{
			EncryptionOperation op = new EncryptionOperation();

			if (paramSource.IsPresent)
			{
				op.InputFiles.AddRange(paramSource.Arguments);
			}
			// Inputs from -s come first and bare file arguments follow, so the first -s value, if
			// given, names the output file.
			op.InputFiles.AddRange(parameters.FileNameArguments);

			if (op.InputFiles.Count < 1)
			{
				throw new Exception(Properties.Resources.exParamSourcesMissing);
			}

			if (!paramCertificates.IsPresent)
			{
				throw new Exception(Properties.Resources.exParamCertMissing);
			}

			op.CertificateFiles.AddRange(paramCertificates.Arguments);

			if (paramAlgorithm.IsPresent)
			{
				// Only the first -a value is used; with no -a the operation keeps its own default
				// algorithm.
				op.EncryptionAlgorithm = GetAlgorithm(paramAlgorithm.Arguments[0]);
			}

			op.AutoOverwrite = paramOverwrite.IsPresent;

			// Výstupní soubor.
			string outputDir;
			if (paramDestination.IsPresent)
			{
				outputDir = System.IO.Path.Combine(Environment.CurrentDirectory, paramDestination.Arguments[0]);
			}
			else
			{
				outputDir = Environment.CurrentDirectory;
			}

			op.OutputPath = System.IO.Path.Combine(outputDir, GetAutoEncryptedFileName(op.InputFiles));
			op.AskUserToOverwriteFile = new AskUserToOverwriteFileProc(AskUserToOverwriteFile);

			return op;
		}

		private Pkcs7MessageRecipient SelectRecipient(Pkcs7MessageRecipient[] recipients)
		{
			Console.WriteLine(Properties.Resources.msgSelectCertificateHeading);

			List<Pkcs7MessageRecipient> usableRecipients = new List<Pkcs7MessageRecipient>();
			foreach (Pkcs7MessageRecipient recipient in recipients)
			{
				// Only recipients whose certificate FindCertificate returns are listed and
				// numbered, so the numbers shown can skip recipients of the message.
				X509Certificate2 cert = recipient.FindCertificate();
				if (cert != null)
				{
					usableRecipients.Add(recipient);
					System.Console.WriteLine(usableRecipients.Count.ToString() + ": " + cert.Subject);
				}
			}

			if (usableRecipients.Count < 1)
			{
				// Null means no usable certificate was found; the caller receives it without the
				// user being asked.
				return null;
			}

			string answer;
			int cisloCertifikatu = 0;
			do
			{
				System.Console.Write(Properties.Resources.msgSelectCertificateQuestion);
				answer = System.Console.ReadLine();
			}
			while (answer != null && !(Int32.TryParse(answer, out cisloCertifikatu) && (cisloCertifikatu > 0) && (cisloCertifikatu <= usableRecipients.Count)));

			if (answer == null) return null;

			return usableRecipients[cisloCertifikatu - 1];
		}

		/// <summary>
		/// Vytváří objekt operace dešifrování z argumentů programu.
		/// </summary>
		private DecryptionOperation Decryption()
		{
			DecryptionOperation op = new DecryptionOperation();

			if (parameters.FileNameArguments.Count > 0)
			{
				// Soubory jsou poslány v argumentech.
				if (paramSource.IsPresent || parameters.FileNameArguments.Count > 1)
				{
					throw new Exception(Properties.Resources.exParamDecryptMoarThanSingleFile);
				}

				op.SourceFile = parameters.FileNameArguments[0];
			}
			else
			{
				// Soubory nejsou poslány v argumentech, je tedy nutné prohledat argument source.
				if (paramSource.IsPresent && paramSource.Arguments.Count > 0)
				{
					if (paramSource.Arguments.Count > 1)
					{
						throw new Exception(Properties.Resources.exParamDecryptMoarThanSingleFile);
					}

					op.SourceFile = paramSource.Arguments[0];
				}
				else
				{
					throw new Exception(Properties.Resources.exParamSourceMissing);
				}
			}

			op.AutoOverwrite = paramOverwrite.IsPresent;

			// Cilový adresář
			if (paramDestination.IsPresent)
			{
				op.OutputDirectory = System.IO.Path.Combine(Environment.CurrentDirectory, paramDestination.Arguments[0]);
			}

			// With -z a zip archive found after decryption is kept as it is instead of being
			// extracted.
			op.NeverExtractZipArchive = paramKeepZip.IsPresent;
			op.AskUserToOverwriteFile = new AskUserToOverwriteFileProc(AskUserToOverwriteFile);
			op.SelectRecipient = new DecryptionOperation.SelectRecipientProc(SelectRecipient);
			return op;
		}

		private void Run(string[] args)
		{
			OKFileOperation op = null;

			try
			{
				parameters.Parse(args);

				// Help takes precedence over every other parameter and the program ends without
				// running any operation.
				if (paramHelp.IsPresent)
				{
					PrintHelp(Console.Out);
					return;
				}

				// Exactly one of -e and -d must be present; both or neither is a parameter error.
				if (paramEncrypt.IsPresent && paramDecrypt.IsPresent)
					throw new Exception(Properties.Resources.exParamOpBoth);
				else if (paramEncrypt.IsPresent)
				{
					op = Encryption();
				}
				else if (paramDecrypt.IsPresent)
				{
					op = Decryption();
				}
				else throw new Exception(Properties.Resources.exParamOpMissing);
			}
			catch (Exception ex)
			{
				// Chyba v parametrech.
				ParamsError(ex.Message);
				return;
			}

			if (op != null)
			{
				// Failures while the operation runs are printed and end the program with exit code
				// 1; parameter errors give 128.
				try
				{
					op.Run();
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex.Message);
					System.Environment.ExitCode = 1;
				}
			}
		}

		static void Main(string[] args)
		{
			new FileMain().Run(args);
		}
	}
}
