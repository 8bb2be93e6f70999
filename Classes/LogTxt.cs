using System;
using System.IO;
using System.Windows;

namespace Classes
{
    //Allows 2 types de data (text and date) to be written to log in txt
    public static class LogTxt
    {
        //writes the current date in the log txt
        public static void write_Date()
        {
            try
            {
                // The path is resolved on every call from the current working directory, so a
                // directory change at runtime moves where later entries land.
                string sPath = Directory.GetCurrentDirectory() + @"\Log.txt";
                // The true argument appends to Log.txt, creating it when it does not exist yet.
                StreamWriter sw = new StreamWriter(sPath, true);
                sw.WriteLine("-----------------------");
                sw.WriteLine(DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString());
                sw.WriteLine("-----------------------");
                sw.Close();
            }
            catch (Exception ex)
            {
                // Failures are only printed to the console, so logging never stops the caller.
                Console.WriteLine(ex);
            }

        }
        //writes the chosen text on the log.txt
        public static void write(string Texte)
        {
            try
            {
                string sPath = Directory.GetCurrentDirectory() + @"\Log.txt";
                StreamWriter sw = new StreamWriter(sPath, true);
                // A null Texte still writes an empty line.
                sw.WriteLine(Texte);
                sw.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
