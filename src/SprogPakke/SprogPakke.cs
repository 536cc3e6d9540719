/*--------------------------------------------------------------------------------*/
/*
 * Description: This file contains a class SprogPkke which provides instance of 
 * language object which contains all of the displayable data in localized form.
 */
/*--------------------------------------------------------------------------------*/
using System;
using System.Collections;
using System.Diagnostics;

namespace USB_link.SprogPakke
{
    /// <summary>
    /// Builds the localized interface labels for the main window, keyed by culture name, for seven
    /// cultures. Every array holds the same 19 entries in the same order.
    /// </summary>
    class SprogPakke
    {
        #region Instance Variables
        /// <summary>
        /// Replaced on every call and always holds the most recently built table. The caller
        /// receives this same object, so changes made through the returned reference show up here
        /// until the next call.
        /// </summary>
        Hashtable SprogIntefaceTabel;
        #endregion
        #region Constructor
        /// <summary>
        /// Nothing is built here; the table exists only after Create_and_Get_language_table runs.
        /// </summary>
        public SprogPakke()
        {
           
        }
        #endregion

        #region Public_methods
        /// <summary>
        /// nameOfSheet is never read, so every sheet name yields the same main-window labels. Each
        /// array's 19 positions are: File, the two export items, Option, Setting, Help, About,
        /// Debug, Load data, Legend Color, Dump memory, the two log choices, a right-click hint,
        /// Graph, Data Table, Date and Time, the mouse-usage hint and Clear Log. Callers pick a
        /// label by index, so any new label must be added at the same position in all seven arrays.
        /// </summary>
        public Hashtable Create_and_Get_language_table(String nameOfSheet)
        {
            // A new Hashtable on each call means repeated calls never hit Add's duplicate-key
            // exception. Each call returns a separate table.
            SprogIntefaceTabel = new Hashtable();

            //-------------------------------
            //For Main Window
            //For English language
            string[] language1 = {"File",
                                      "Export to text",
                                      "Export to CSV",
                                      "Option",
                                      "Setting",
                                      "Help",
                                      "About",
                                      "Debug",
                                      "Load data",
                                      "Legend Color",    
                                      "Dump memmory",
                                      "Receive log",
                                      "Entire log",
                                      "Rigth click to export to text file or copy to clipboard.",
                                      "Graph",
                                      "Data Table", 
                                      "Date and Time ",
                                      " Use left mouse button to pan.\nUse Shift + left mouse button to focus on data.\nUse mouse wheel to zoom on graph center ",
                                      "Clear Log"};
            // "en-GB" is the key ProgramSprogPakke falls back to when the configured culture is
            // missing. Without this entry, unknown cultures would get null. Leading and trailing
            // spaces and the "\n" breaks in entries are part of the text and are returned
            // unchanged.
            SprogIntefaceTabel.Add("en-GB", language1);
            //For Dannish language
            string[] language2 = {"Fil", 
                                      "Eksporter til tekst",
                                      "Eksporter til CSV",
                                      "Mulighed ",
                                      "Indstilling",
                                      "Hjælp",
                                      "Om",
                                      "Fejlfinding",
                                      "Indlæse data",
                                      "Legend farve",    
                                      "Dump memmory ",
                                      " Modtag log ",
                                      " Hele log ",
                                      " Rigth klik for at eksportere til tekstfil eller kopiere til udklipsholder. ",
                                      " Graf ",
                                      " Datatabel ",
                                      "Dato og tid ",
                                      "Brug venstre museknap til at panorere.\n NUrse Shift + venstre museknap for at fokusere på data. \n Brug musens hjul til at zoome på grafcenter",
                                      "Clear Log"};
             // Keys must equal CultureInfo.Name of the configured language exactly. A neutral
             // culture "da" has the name "da", not "da-DK", and so gets English.
             SprogIntefaceTabel.Add("da-DK", language2);
            //For French Language
            string[] language3 = {" Fichier ", 
                                      " Exporter au format texte ",
                                      " Exporter au format CSV ",
                                      " possibilité ",
                                      " Paramètres ",
                                      " Aide ",
                                      " A propos ",
                                      " Dépannage ",
                                      " Entrer les données ",
                                      " La légende des couleurs ",    
                                      " Dump memmory ",
                                      " Recevoir log ",
                                      " journal entier ",
                                      " Rigth cliquez pour exporter vers un fichier texte ou copier dans le presse papier. ",
                                      " Graph ",
                                      "Tableau de données",
                                      "Date et l'heure ",
                                      "Utilisez le bouton gauche de la souris pour faire pivoter. \n NUrse Shift + bouton gauche de la souris pour se concentrer sur les données. \n Utilisez la molette de la souris pour zoomer sur le centre du graphique",
                                      "Clear Log"};
               // Only the France culture is listed; a name such as "fr-CA" or "fr-BE" is not a key
               // and falls back to English.
               SprogIntefaceTabel.Add("fr-FR", language3);
            //For Spanish Language
            string[] language4 = {"Archivo", 
                                      "Exportar a texto",
                                      "Exportar a CSV",
                                      "posibilidad",
                                      "Configuración",
                                      "Ayuda",  
                                      "Aobre",
                                      "Solución de problemas",
                                      "Introducir datos",
                                      "La leyenda de color",    
                                      "Dump memmory ",
                                      " Recibir log ",
                                      " todo el registro ",
                                      " Rigth clic para exportar a archivo de texto o copiar al portapapeles. ",
                                      " Gráfico ",
                                      " Tabla de datos ",
                                      "Fecha y hora ",
                                      "Utilice el botón izquierdo del ratón para hacer pan. \n NSeleccione Mayús + el botón izquierdo del ratón para enfocar los datos. \n Use la rueda del ratón para hacer zoom en el centro del gráfico",
                                      "Clear Log"};
             // The seven keys here match those in ProgramSprogPakke's message table, so interface
             // labels and error messages switch language together.
             SprogIntefaceTabel.Add("es-ES", language4);
            //For German Language
            string[] language5 = {"Datei", 
                                      "Export in Text",
                                      "Export to CSV",
                                      "Möglichkeit",
                                      "Einstellungen",
                                      "Hilfe",  
                                      "Über",
                                      "Fehlersuche ",
                                      "Daten eingeben",
                                      "Legend Color",    
                                      "Dump memmory ",
                                      " Receive log ",
                                      " gesamte Protokoll ",
                                      "Rechtsklicken Sie auf Textdatei oder kopieren in die Zwischenablage exportieren. ",
                                      " Graph ",
                                      "Datentabelle",
                                      "Datum und Uhrzeit ",
                                      "Verwenden Sie die linke Maustaste um zu verschieben. \n Verwenden Sie die Umschalttaste  linke Maustaste, um sich auf Daten zu konzentrieren. \n Verwenden Sie das Mausrad, um die Grafikmitte zu vergrößern",
                                      "Clear Log"};
             // Some positions in this array keep English text, such as position 10 ("Legend
             // Color"); they are returned as they stand.
             SprogIntefaceTabel.Add("de-DE", language5);
            //For Swedish Language
            string[] language6 = {"Fil", 
                                      "Exportera till text",
                                      "Exportera till CSV",
                                      "Alternativ",
                                      "Inställning",
                                      "Hjälp",  
                                      "Om",
                                      "Felsökning",
                                      "Läs in data",
                                      "Förklaringsfärg",    
                                      "Dump memmory ",
                                      " Ta emot logg ",
                                      " Hela loggen ",
                                      " Högerklicka för att exportera till textfil eller kopiera till urklipp. " ,
                                      " Graf ",
                                      " Datatabell ",
                                      "Datum och tid ",
                                      "Använd vänster musknapp för att panorera. \n Använd Shift + vänster musknapp för att fokusera på data. \n Använd mushjulet för att zooma på grafcenter",
                                      "Clear Log"};
             // Adding a further language needs a new 19-entry array here under its exact culture
             // name. A matching four-entry message array is also needed in ProgramSprogPakke, or
             // messages for that culture fall back to English.
             SprogIntefaceTabel.Add("sv-SE", language6);

            //For Poland Language
            string[] language7 = {"Plik",              
                                      "Eksport do tekstu",
                                      "Eksport do pliku CSV",
                                      "możliwość",
                                      "Ustawienia",
                                      "pomoc",  
                                      "o",
                                      "Rozwiązywanie problemów",
                                      "Wprowadź dane",
                                      "Legenda Kolor",    
                                      "Dump memmory ",
                                      " Chcę log ",
                                      " cały log ",
                                      " Rigth kliknij, aby wyeksportować do pliku tekstowego lub skopiować do schowka. ",
                                      " Wykres ",
                                      " Tabela danych ",
                                      "Data i godzina ",
                                      "Użyj lewego przycisku myszy, aby obrócić. \n Użyj klawisza Shift + lewy przycisk, aby skupić się na danych. \n Użyj kółka myszy, aby powiększyć centrum wykresu",
                                      "Clear Log"};
             // Last of the seven entries. Add throws if the same key appears twice within one
             // call, which would abort the whole build.
             SprogIntefaceTabel.Add("pl-PL", language7);
            // Returns the field's object itself, not a copy.
            return SprogIntefaceTabel;
        }

        #endregion



    }
}
