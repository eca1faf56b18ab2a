/*
 * Command-line tool that tests, merges or counts the pages of PDF files with iTextSharp and writes
 * one result to standard output. Main parses the first argument as the operation, takes paths from
 * the next arguments, and calls testarPDF, juntarPDF or numPaginaPDF. On failure these write a
 * reason into the shared static msgDebug. Results are TRUE/FALSE or a page count, written with no
 * newline, and printDebug appends a status text when -D is given. juntarPDF reuses testarPDF on
 * every input and sorts the files with the natural comparer before copying their pages into one
 * output file.
 */
using System;
using System.IO;

using iTextSharp.text;
using iTextSharp.text.pdf;
using DRANELIX.Aplic.PDFTools;

namespace DRANELIX.ControlP.AutosDigitais.Utils
{
    /// <summary>
    /// Tipo de operação
    /// </summary>
    public enum EnumTipoOperacao
    {

        /// <summary>
        /// Enum.Parse in Main matches these names ignoring case and also accepts their numeric
        /// values, so "1" selects JuntarPDF.
        /// </summary>
        TestarPDF = 0,
        JuntarPDF = 1,
        NumPaginaPDF = 2

    }

    class Program
    {

        /// <summary>
        /// Set by a -D argument anywhere on the command line; printDebug then appends a status text
        /// to each result.
        /// </summary>
        private static bool isDebug = false;
        /// <summary>
        /// Holds the last failure reason written by Main or the helpers; printDebug reads it, and
        /// an empty value is shown as success.
        /// </summary>
        public static string msgDebug = string.Empty;

        static void Main(string[] args)
        {

            if (args.Length > 0)
            {

                foreach (string arg in args)
                {
                    if (arg.ToUpper() == "-D")
                    {
                        isDebug = true;
                    }
                }

                // A numeric string that matches no member still parses but reaches no case below,
                // so nothing is printed.
                EnumTipoOperacao enumTipoOperacao = (EnumTipoOperacao)Enum.Parse(typeof(EnumTipoOperacao), args[0], true);

                switch (enumTipoOperacao)
                {
                    case EnumTipoOperacao.TestarPDF:

                        try
                        {
                            // Any exception here, such as a missing path argument, prints FALSE;
                            // in debug mode output looks like "FALSE:ARQUIVO NAO ENCONTRADO".
                            string arquivoPdf = args[1];
                            if (!File.Exists(arquivoPdf))
                            {
                                msgDebug = "ARQUIVO NAO ENCONTRADO";
                                Console.Write("FALSE" + printDebug()); break;
                            }

                            if (testarPDF(arquivoPdf))
                            {
                                Console.Write("TRUE" + printDebug());
                            }
                            else
                            {
                                Console.Write("FALSE" + printDebug());
                            }
                        }
                        catch (Exception)
                        {
                            Console.Write("FALSE" + printDebug());
                        }

                        break;

                    case EnumTipoOperacao.JuntarPDF:

                        try
                        {
                            string diretorioPdfs = args[1];
                            string arquivoUnicoPdf = args[2];

                            if (!Directory.Exists(diretorioPdfs))
                            {
                                msgDebug = "DIRETORIO NAO ENCONTRADO";
                                Console.Write("FALSE" + printDebug()); break;
                            }

                            // An existing output file is deleted before merging; if the delete
                            // fails, e.g. the file is open elsewhere, nothing is merged.
                            if (File.Exists(arquivoUnicoPdf))
                            {

                                if (!CodeUtils.ApagarArquivo(arquivoUnicoPdf))
                                {
                                    msgDebug = "ARQUIVO JÁ EXISTE E ESTA EM USO";
                                    Console.Write("FALSE" + printDebug()); break;
                                }
                            }

                            if (juntarPDF(diretorioPdfs, arquivoUnicoPdf))
                            {
                                Console.Write("TRUE" + printDebug());
                            }
                            else
                            {
                                Console.Write("FALSE" + printDebug());
                            }
                        }
                        catch (Exception)
                        {
                            Console.Write("FALSE" + printDebug());
                        }

                        break;

                    case EnumTipoOperacao.NumPaginaPDF:

                        try
                        {
                            string arquivoPdf = args[1];
                            bool testarPdf = false;

                            // -T may appear anywhere in args; it makes numPaginaPDF test the file
                            // before counting its pages.
                            foreach (string arg in args)
                            {
                                if (arg.ToUpper() == "-T")
                                {
                                    testarPdf = true;
                                }
                            }

                            if (!File.Exists(arquivoPdf))
                            {
                                msgDebug = "ARQUIVO NAO ENCONTRADO";
                                Console.Write("0" + printDebug()); break;
                            }

                            // Prints the page count, or 0 when the optional test or the reading
                            // fails.
                            Console.Write(numPaginaPDF(arquivoPdf, testarPdf) + printDebug());
                        }
                        catch (Exception)
                        {
                            Console.Write("0" + printDebug());
                        }

                        break;

                }

            }

        }

        /// <summary>
        /// Testar o PDF
        /// </summary>
        /// <param name="arquivoPdf"></param>
        private static bool testarPDF(string arquivoPdf)
        {
            try
            {
                // A constructor failure is reported as a corrupt or invalid file; a file that
                // opens but is encrypted also fails.
                PdfReader reader = new PdfReader(arquivoPdf);
                if (reader.IsEncrypted())
                {
                    msgDebug = "ARQUIVO PROTEGIDO POR SENHA";
                    return false;
                }

                return true;

            }
            catch (Exception)
            {
                msgDebug = "ARQUIVO CORROMPIDO OU INVALIDO";
                return false;
            }
        }

        /// <summary>
        /// Junto os pdf's
        /// </summary>
        /// <param name="diretorioPdfs"></param>
        /// <param name="arquivoUnicoPdf"></param>
        /// <returns></returns>
        private static bool juntarPDF(string diretorioPdfs, string arquivoUnicoPdf)
        {
            try
            {

                // The files are merged in natural name order, so doc2.pdf comes before doc10.pdf.
                String[] arquivos = CodeUtils.RetornaArquivosPorExtensao(diretorioPdfs, "*.pdf");
                Array.Sort(arquivos, new NumericComparer());

                if (arquivos.Length == 0)
                {
                    msgDebug = "DIRETORIO SEM ARQUIVOS PDF"; 
                    return false;
                }

                // Teste dos pdf's
                for (int i = 0; i < arquivos.Length; i++)
                {
                    // All files are tested before the output stream is created, so a bad input
                    // stops the merge before any output file exists; the name is prefixed, e.g.
                    // "b.pdf - ARQUIVO PROTEGIDO POR SENHA".
                    if (!testarPDF(arquivos[i]))
                    {
                        msgDebug = Path.GetFileName(arquivos[i]) + " - " + msgDebug;
                        return false;
                    }
                }

                int totalPaginas = 0;
                Document document = null;
                PdfCopy writer = null;

                for (int i = 0; i < arquivos.Length; i++)
                {
                    PdfReader reader = new PdfReader(arquivos[i]);
                    reader.ConsolidateNamedDestinations();

                    int n = reader.NumberOfPages;
                    totalPaginas += n;
                    // The first page of the first file, with its rotation, sets the document page
                    // size; the writer and output stream are created only on this first pass.
                    if (i == 0)
                    {
                        document = new Document(reader.GetPageSizeWithRotation(1));
                        writer = new PdfCopy(document, new FileStream(arquivoUnicoPdf, FileMode.Create));
                        document.Open();
                    }

                    // Pages are numbered from 1, so j is incremented before use and takes the
                    // values 1 to n.
                    int j = 0;
                    while (j < n)
                    {
                        ++j;
                        if (writer != null)
                        {
                            PdfImportedPage page = writer.GetImportedPage(reader, j);
                            writer.AddPage(page);
                        }
                    }

                    // Form fields are copied only from inputs that have an AcroForm.
                    PrAcroForm form = reader.AcroForm;
                    if (form != null && writer != null)
                    {
                        writer.CopyAcroForm(reader);
                    }
                }

                // Closing the document finishes writing the merged PDF.
                if (document != null)
                {
                    document.Close();
                }

                return true;

            }
            catch (Exception ex)
            {
                // Colons are removed from the exception text because printDebug uses ":" to
                // separate the result from the message.
                msgDebug = ex.Message.ToUpper().Replace(":", string.Empty);
                return false;
            }

        }

        /// <summary>
        /// Retorna o num de páginas do PDF
        /// </summary>
        /// <param name="arquivoPdf"></param>
        private static int numPaginaPDF(string arquivoPdf, bool testePDF)
        {

            #region Teste PDF
            // With -T the file must open and must not be encrypted; otherwise 0 is returned and
            // msgDebug holds the reason.
            if (testePDF && !Program.testarPDF(arquivoPdf))
            {
                return 0;
            }
            #endregion

            try
            {
                PdfReader reader = new PdfReader(arquivoPdf);

                return reader.NumberOfPages;

            }
            catch (Exception)
            {
                msgDebug = "ARQUIVO CORROMPIDO OU INVALIDO";
                return 0;
            }

        }



        /// <summary>
        /// Returns an empty string unless -D was given; otherwise ":" plus msgDebug, or ":SUCESSO!"
        /// when no message was set, giving e.g. "TRUE:SUCESSO!".
        /// </summary>
        private static string printDebug()
        {
            if (isDebug)
            {
                if (!string.IsNullOrEmpty(msgDebug))
                {
                    return ":" + msgDebug;
                }
                else
                {
                    return ":SUCESSO!";
                }
            }
            else
            {
                return string.Empty;
            }
        }

    }
}
