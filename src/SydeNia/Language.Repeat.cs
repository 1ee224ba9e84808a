/*
 * Holds the plugin's user-interface texts in four languages as parallel lists, one list per
 * language. Each list has fifteen entries, and the same index means the same message in every
 * list. An entry added, removed or reordered in one list must therefore change at the same
 * position in all four. Entries containing {0} are composite format strings that expect one
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    /// <summary>
    /// Index map: 0 is the import command name and 1 its description; 2 is the version notice; 3 is
    /// the open-application command name and 4 its description; 5 is the save-family command name
    /// and 6 its description; 7 asks the user to close the family editor; 8 asks whether to replace
    /// an existing family; 9 is the service area label; 10 is the file selection prompt; 11 reports
    /// the missing application and puts a download address in {0}; 12 asks for a file and says the
    /// RFA will be saved afterwards; 13 is the warning caption and 14 the information caption.
    /// </summary>
    public static class Language
    {
        //CZ, EN, RU, DE
        public static List<String> LangCZ = new List<string>() {
            "Mandík importovat IFC",
            "Importuje geometrii ze souboru IFC, který byl vytvořen aplikací AHUMAN.",
            "Vaše používaná verze pluginu {0}.",//ButtonImportInfo
            "Mandík otevřít AHUMAN",
            "Otevře aplikaci Mandík AHUMAN.",
            "Mandík uložit rodinu",
            "Převede rodinu ze souboru IFC a uloží ji na disk.",
            "Zavřete prosím editor Rodin {0} a postup opakujte.",//Close Revit
            "Rodina {0} již v projektu existuje. Chcete ji nahradit?",//Already Exists
            "Servisní prostor",
            "Vyberte prosím IFC soubor, který chcete importovat do Revitu jako Rodinu.",
            "Pravděpodobně nemáte aplikaci AHUMAN nainstalovanou. Instalaci naleznete na adrese {0}. Chcete ji stáhnout?",//No Ahuman
            "Vyberte prosím IFC soubor. Po vygenerování rodiny budete vyzvání k uložení RFA souboru na disk.",
            "Pozor", "Info"
        };
        /// <summary>
        /// This is the English list. Unlike the other three, its entry 7 has no {0}, so a family
        /// name supplied for it does not appear in the message.
        /// </summary>
        public static List<String> LangEN = new List<string>() {
            "Mandík import IFC",
            "It imports geometry from file that was created in software AHUMAN.",
            "Your used version of plugin {0}.",
            "Mandík open AHUMAN",
            "It opens the software Mandík AHUMAN.",
            "Mandík save family",
            "It converts the family from the file and saves the family on the disk.",
            "Close the editor of families and repeat the process.",
            "The family {0} already exists in the project. Do you want to replace it?",
            "Service area",
            "Choose IFC File to import to the Revit as a family.",
            "There is no AHUMAN software in this computer. You can download it on the website {0}. Do you want to download it?",
            "Choose an IFC file. After generation of the family you can save RFA file on the disk.",
            "Attention", "Info"
        };
        /// <summary>
        /// This is the German list, declared before the Russian one; position, not declaration
        /// order, links entries across languages.
        /// </summary>
        public static List<String> LangDE = new List<string>() {
            "Mandík IFC importieren",
            "Es importiert eine Geometrie aus der Datei, die im Software AHUMAN erstellt wurde.",
            "Ihre verwendete Version des Plugins {0}.",
            "Mandík AHUMAN öffnen",
            "Es öffnet die Software Mandík AHUMAN.",
            "Mandík Familie speichern",
            "Es setzt die Familie aus der IFC Datei um und speichert sie auf der Platte.",
            "Schließen Sie bitte den Editor der Familien {0} und wiederholen Sie das Verfahren.",
            "Die Familie {0} ist schon im Projekt vorhanden. Wollen Sie die Familie ersetzen?",
            "Service Bereich",
            "Wählen Sie die IFC Datei aus, als eine Familie ins Revit zu importieren.",
            "Sie haben wahrscheinlich keine Software AHUMAN zur Verfügung. Eine Instalation finden Sie auf der Webseite {0}. Wollen Sie die Instalation herunterladen?",
            "Wählen Sie bitte IFC Datei aus. Nach der Erstellung der Familie werden Sie auffordern RFA Datei auf der Platte zu speichern.",
            "Achtung", "Info"
        };
        /// <summary>
        /// This is the Russian list, with the same fifteen positions as the others, including the
        /// {0} placeholders at 2, 7, 8 and 11.
        /// </summary>
        public static List<String> LangRU = new List<string>() {
            "Lorberia импортировать IFC",
            "Импортирует геометрию из файла IFC, созданного AHUMAN.",
            "Ваша версия pluginu {0}.",
            "Mandík открыть AHUMAN",
            "Откройте Mandík AHUMAN.",
            "Mandík сохранить семейство",
            "Преобразует семейство из файла IFC и сохраняет его на диск.",
            "Пожалуйста, закройте редактор семейств {0} и попробуйте еще раз.",
            "Семейство {0} в проекту существует. Хотите его заменить?",
            "Сервисное пространство",
            "Пожалуйста, выберите файл IFC, который вы хотите импортировать в Revit как Семейство.",
            "Возможно, вы не установили AHUMAN.Установочны файл надете по адресу {0}. Хотите скачать?",
            "Пожалуйста, выберите файл IFC. После создания семейства вам будет предложено сохранить файл RFA на диск.",
            "предосторожность", "информация"
        };
    }
}
