/*
 * Keeps two culture-keyed tables of localized strings: interface labels obtained from SprogPakke,
 * and error-message texts built inline. It returns the array that matches the Languag setting. The
 * constructor fills both tables once. Create_international_Messages loads the interface table
 * first and then adds the message arrays, while Create_International_Interface only returns true.
 * Lookups use the culture name of Settings.Default.Languag and fall back to the "en-GB" entry when
 * that name is not a key. For example, "en-US" gets the English text.
 */
using System;
using System.Collections;
using System.Diagnostics;
using USB_link.DataFilerReader;
using USB_link.Properties;

namespace USB_link.SprogPakke
{
    class ProgramSprogPakke : ISprogPakke
    {
        #region Instance Variables

        private SprogPakke SprogPakkeObj;
        /// <summary>
        /// Both tables start empty. If filling fails, the lookups below find neither the culture
        /// nor "en-GB" and return null.
        /// </summary>
        private Hashtable SprogIntefaceTabel = new Hashtable();
        private Hashtable SprogMsgTabel = new Hashtable();
        #endregion
        #region Constructor
        public ProgramSprogPakke()
        {
            // The helper must exist before the next call, which uses it to load the interface
            // table.
            SprogPakkeObj = new SprogPakke();
            Create_international_Messages();
            Create_International_Interface();
        }

        #endregion
   

        #region ISprogPakke Members

        public string[] Get_language_table_for_Messages()
        {
            // CultureInfo.ToString gives the culture name, e.g. "da-DK", which is the form the
            // table keys use.
            String language = Settings.Default.Languag.ToString();

            string[] table;
            // For example, "sv-SE" returns the Swedish array, while "nb-NO" is not a key and
            // returns the English array.
            if (SprogMsgTabel.ContainsKey(language))
            {
                table = (string[])SprogMsgTabel[language];
            }
            else
            {
                table = (string[])SprogMsgTabel["en-GB"];
            }
            return table;
        }

        public bool Create_international_Messages()
        {
            try
            {
                // Replaces the interface table. If this throws, the method returns false before
                // any message array is added, leaving the message table empty.
                SprogIntefaceTabel = SprogPakkeObj.Create_and_Get_language_table(ExcelFileSheetNames.ProgramSprogPakke_Interface.ToString());
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Create_international_Messages: " + ex.Message.ToString() + "\n");
                return false;
            }
            // Each array holds four texts in the same order in every culture: an error title, an
            // unhandled-thread-exception title, the prompt to send a report, and an
            // application-error caption. A new text must go at the same position in all seven
            // arrays.
            try
            {
                //Error Mesage
                string[] Error = { "Unresolvable Error",
                    "Unhandled Thread Exception",
                    "An Error has occured.\n To  remove this error , Please send  report to EXAMPLECORP   (Click Yes to send  message)",
                    "Application Error"               };
                // Hashtable.Add throws on a duplicate key. Calling this method again on the same
                // instance therefore reloads the interface table, then lands in the catch below
                // and returns false, keeping the existing messages.
                SprogMsgTabel.Add("en-GB", Error);

                string[] Error1 = { "Uopløselig fejl",
                    "Ubehandlet tråd undtagelse",
                    "En fejl er opstået. \n For at fjerne denne fejl, send venligst rapport til EXAMPLECORP (Klik på Ja for at sende besked)",
                    "Programfejl"                };
                SprogMsgTabel.Add("da-DK", Error1);

                string[] Error2 = { "Erreur non résoluble",
                    "Exception de fil non gérée",
                    "Une erreur s'est produite. \n Pour supprimer cette erreur, envoyez un rapport à EXAMPLECORP (cliquez sur Oui pour envoyer un message)",
                    "Erreur d'application"};
                SprogMsgTabel.Add("fr-FR", Error2);

                string[] Error3 = { "Error no resuelto",
                    "Excepción de subproceso no controlada",
                    "Se ha producido un error. \n Para eliminar este error, envíe el informe a EXAMPLECORP (Haga clic en Sí para enviar el mensaje)",
                    "Error de aplicación"};
                SprogMsgTabel.Add("es-ES", Error3);

                string[] Error4 = { "Unlösbarer Fehler",
                    "Unbehandelte Thread-Ausnahme",
                    "Ein Fehler ist aufgetreten. \n Um diesen Fehler zu entfernen, senden Sie bitte Bericht an EXAMPLECORP (klicken Sie auf Ja, um Nachricht zu senden)",
                    "Anwendungsfehler"                };
                SprogMsgTabel.Add("de-DE", Error4);


                string[] Error5 = { "Oupplösligt fel",
                    "Obehandlad tråd undantag",
                    "Ett fel har uppstått. \n För att ta bort det här felet, vänligen skicka rapport till EXAMPLECORP (Klicka på Ja för att skicka meddelande)",
                    "Programfel"                 };
                SprogMsgTabel.Add("sv-SE", Error5);

                string[] Error6 = { "Nierozwiązywalny błąd",
                    "Nieobsługiwany wyjątek wątku",
                    "Wystąpił błąd. \n Aby usunąć ten błąd, wyślij raport do EXAMPLECORP (kliknij Tak, aby wysłać wiadomość)",
                    "Błąd aplikacji"                 };
                SprogMsgTabel.Add("pl-PL", Error6);

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Create_international_Messages2: " + ex.Message.ToString() + "\n");
                return false;
            }
        }

        public bool Create_International_Interface()
        {
            try
            {
                // Returns true without building anything; the interface table is already loaded by
                // Create_international_Messages.
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Create_International_Interface: " + ex.Message.ToString() + "\n");
                return false;
            }
        }
        #endregion

        #region ISprogPakke Members


        public string[] Get_language_table_for_interface()
        {
            // Same culture-name lookup as for messages, against the interface table.
            String language = Settings.Default.Languag.ToString();

            if (SprogIntefaceTabel.ContainsKey(language))
            {
                return (string[])SprogIntefaceTabel[language];
            }
            // Fallback for any culture not listed, e.g. "it-IT" gets the English labels.
            return (string[])SprogIntefaceTabel["en-GB"];
        }

        public Hashtable Create_and_Get_language_table(string nameOfSheet)
        {
            // Delegates to the helper, which builds a new table on every call and does not read
            // the sheet name.
            return SprogPakkeObj.Create_and_Get_language_table(nameOfSheet);
        }

        #endregion
    }
}
