using System;
using System.Collections.Generic;
using System.IO;

namespace DRANELIX.ControlP.AutosDigitais.Utils
{
    public static class CodeUtils
    {
        #region Manipulação de String padrão    

        /// <summary>
        /// Devolver uma array de string contendo os paths dos arquivos que coincidem com a extensão passada
        /// </summary>
        /// <param name="path">caminho de onde buscar os arquivos</param>
        /// <param name="searchPattern">extenção dos arquivos que devem ser retornados</param>
        /// <returns>array de string contendo os paths dos arquivos</returns>
        public static string[] RetornaArquivosPorExtensao(string path, string searchPattern)
        {
            // Only the top directory is searched, ignoring case. A three-letter extension pattern
            // also matches longer extensions such as ".pdfx", which the check below removes.
            String[] files = Directory.GetFiles(path, searchPattern, new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive, MatchType = MatchType.Win32, AttributesToSkip = 0 });

            List<string> arquivosFiltrados = new List<string>();

            foreach (String file in files)
            {

                // searchPattern must contain a '.', or Substring(-1) throws. The comparison
                // ignores case, so ".PDF" is kept.
                if (Path.GetExtension(file).ToUpper() == searchPattern.Substring(searchPattern.IndexOf(".")).ToUpper())
                {
                    arquivosFiltrados.Add(file);
                }

            }

            return arquivosFiltrados.ToArray();
        }
        #endregion

        #region Arquivos

        /// <summary>
        /// Apaga Arquivo
        /// </summary>
        /// <param name="caminhoArquivo"></param>
        /// <returns></returns>
        public static bool ApagarArquivo(string caminhoArquivo)
        {

            try
            {
                // A missing file is not an error for File.Delete, so this returns true. A locked
                // or inaccessible file returns false.
                File.Delete(caminhoArquivo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion 

    }

 

}
