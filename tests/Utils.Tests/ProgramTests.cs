/*
 * Runs the built Utils.dll under dotnet as a child process, once per call, and compares its
 * standard output with the expected text. Each test gets its own temporary folder, deleted in
 * Dispose, where CriarPdf writes sample PDFs whose page width identifies the source file after a
 * merge. The TestarPDF, NumPaginaPDF and JuntarPDF commands are covered, and with -D the answer
 * carries a reason after a colon.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace DRANELIX.ControlP.AutosDigitais.Utils.Tests
{
    /// <summary>
    /// Roda o Utils compilado como processo separado, uma vez por chamada, como seus usuários o rodam
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts in an empty folder.
        /// </summary>
        private readonly string pasta = Directory.CreateTempSubdirectory("utils-testes-").FullName;

        public void Dispose()
        {
            Directory.Delete(pasta, true);
        }

        /// <summary>
        /// Cria um PDF com o número de páginas pedido, todas da largura dada; protegido leva senha de dono
        /// </summary>
        private string CriarPdf(string nome, int paginas, float largura = 300, bool protegido = false)
        {
            string caminho = Path.Combine(pasta, nome);
            Document document = new Document(new Rectangle(largura, 400));
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(caminho, FileMode.Create));
            if (protegido)
            {
                // Only an owner password is set, and Utils still has to report the file as
                // protected.
                writer.SetEncryption(null, Encoding.ASCII.GetBytes("dono"), PdfWriter.ALLOW_PRINTING, PdfWriter.STANDARD_ENCRYPTION_128);
            }

            document.Open();
            for (int i = 1; i <= paginas; i++)
            {
                document.NewPage();
                document.Add(new Paragraph(nome + " " + i));
            }

            document.Close();
            return caminho;
        }

        /// <summary>
        /// Executa o Utils com os argumentos e devolve o que ele escreveu
        /// </summary>
        private static string Executar(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Utils.dll"));
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }

            using (Process processo = Process.Start(info))
            {
                // Standard output is read to the end before WaitForExit so a full pipe cannot
                // block the child process.
                string saida = processo.StandardOutput.ReadToEnd();
                processo.WaitForExit();
                return saida;
            }
        }

        [Fact]
        public void TestarPDF_RespondeConformeOArquivo()
        {
            string bom = CriarPdf("bom.pdf", 1);
            string protegido = CriarPdf("protegido.pdf", 1, protegido: true);
            string corrompido = Path.Combine(pasta, "corrompido.pdf");
            // This is text saved with a .pdf name, so opening it must fail as invalid content.
            File.WriteAllText(corrompido, "isto nao e um pdf");

            Assert.Equal("TRUE", Executar("TestarPDF", bom));
            // Without -D only TRUE or FALSE is printed, and -D adds the reason.
            Assert.Equal("TRUE:SUCESSO!", Executar("TestarPDF", bom, "-D"));
            Assert.Equal("FALSE:ARQUIVO PROTEGIDO POR SENHA", Executar("TestarPDF", protegido, "-D"));
            Assert.Equal("FALSE:ARQUIVO CORROMPIDO OU INVALIDO", Executar("TestarPDF", corrompido, "-D"));
            Assert.Equal("FALSE:ARQUIVO NAO ENCONTRADO", Executar("TestarPDF", Path.Combine(pasta, "falta.pdf"), "-D"));
        }

        [Fact]
        public void NumPaginaPDF_ContaAsPaginasEComTTestaAntes()
        {
            Assert.Equal("3", Executar("NumPaginaPDF", CriarPdf("tres.pdf", 3)));
            // With -T the file is tested before counting, and a failed test prints 0 with the
            // reason.
            Assert.Equal("0:ARQUIVO PROTEGIDO POR SENHA", Executar("NumPaginaPDF", CriarPdf("protegido.pdf", 1, protegido: true), "-T", "-D"));
        }

        [Fact]
        public void JuntarPDF_JuntaTodosOsPdfsEmOrdemNatural()
        {
            foreach (int numero in new[] { 10, 2, 3, 11, 20 })
            {
                // The width encodes the number, so doc10.pdf gets pages 210 wide.
                CriarPdf("doc" + numero + ".pdf", 1, 200 + numero);
            }

            // Upper-case name and extension, with two pages, check that it is still picked up and
            // sorts first as 1.
            CriarPdf("DOC1.PDF", 2, 201);
            // This non-PDF file must be left out of the merge.
            File.WriteAllText(Path.Combine(pasta, "notes.txt"), "notas");
            // The output goes into a subfolder, not beside the inputs.
            string saida = Path.Combine(Directory.CreateDirectory(Path.Combine(pasta, "saida")).FullName, "out.pdf");

            Assert.Equal("TRUE", Executar("JuntarPDF", pasta, saida));

            PdfReader reader = new PdfReader(saida);
            float[] larguras = new float[reader.NumberOfPages];
            for (int i = 0; i < larguras.Length; i++)
            {
                larguras[i] = reader.GetPageSize(i + 1).Width;
            }

            reader.Close();
            // DOC1 gives two pages of width 201, then 2, 3, 10, 11 and 20 follow in natural order,
            // not the text order 10, 11, 2, 20, 3.
            Assert.Equal(new float[] { 201, 201, 202, 203, 210, 211, 220 }, larguras);
        }

        [Fact]
        public void JuntarPDF_FalhaComAMotivo()
        {
            // This empty folder also holds the output path for the first two calls.
            string vazia = Directory.CreateDirectory(Path.Combine(pasta, "saida")).FullName;
            string saida = Path.Combine(vazia, "out.pdf");

            Assert.Equal("FALSE:DIRETORIO SEM ARQUIVOS PDF", Executar("JuntarPDF", vazia, saida, "-D"));
            Assert.Equal("FALSE:DIRETORIO NAO ENCONTRADO", Executar("JuntarPDF", Path.Combine(pasta, "falta"), saida, "-D"));

            CriarPdf("a.pdf", 1);
            CriarPdf("b.pdf", 1, protegido: true);
            // One protected input fails the whole merge, and the reason names that file.
            Assert.Equal("FALSE:b.pdf - ARQUIVO PROTEGIDO POR SENHA", Executar("JuntarPDF", pasta, saida, "-D"));
            // A failed merge leaves no output file behind.
            Assert.False(File.Exists(saida));
        }
    }
}
