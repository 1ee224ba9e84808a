/*
 * Holds the interface texts in Czech, English, German and Russian as four lists kept in the same
 * order, so one index gives the same message in each language. Some entries contain a {0}
 * placeholder, which a caller fills with string formatting.
 */
using System.Collections.Generic;

namespace SydeNia
{
    public static class Language
    {
        /// <summary>
        /// The order of entries is: 0 import command title, 1 its description, 2 plugin version
        /// text ({0} is the version), 3 open-application title, 4 its description, 5 save-family
        /// title, 6 its description, 7 request to close the family editor, 8 question about
        /// replacing an existing family ({0} is the family name), 9 service area label, 10
        /// choose-IFC prompt, 11 application-not-installed message ({0} is the download address),
        /// 12 choose-IFC-then-save-RFA prompt, 13 warning caption, 14 info caption.
        /// </summary>
        public static List<string> LangCZ = new List<string>() { "Mandík importovat IFC", "Importuje geometrii ze souboru IFC, který byl vytvořen aplikací AHUMAN.", "Vaše používaná verze pluginu {0}.", "Mandík otevřít AHUMAN", "Otevře aplikaci Mandík AHUMAN.", "Mandík uložit rodinu", "Převede rodinu ze souboru IFC a uloží ji na disk.", "Zavřete prosím editor Rodin {0} a postup opakujte.", "Rodina {0} již v projektu existuje. Chcete ji nahradit?", "Servisní prostor", "Vyberte prosím IFC soubor, který chcete importovat do Revitu jako Rodinu.", "Pravděpodobně nemáte aplikaci AHUMAN nainstalovanou. Instalaci naleznete na adrese {0}. Chcete ji stáhnout?", "Vyberte prosím IFC soubor. Po vygenerování rodiny budete vyzvání k uložení RFA souboru na disk.", "Pozor", "Info" };
        /// <summary>
        /// When a text is added, it has to go in at the same index in all four lists. Otherwise the
        /// indexes stop lining up between languages.
        /// </summary>
        public static List<string> LangEN = new List<string>() { "Mandík import IFC", "It imports geometry from file that was created in software AHUMAN.", "Your used version of plugin {0}.", "Mandík open AHUMAN", "It opens the software Mandík AHUMAN.", "Mandík save family", "It converts the family from the file and saves the family on the disk.", "Close the editor of families and repeat the process.", "The family {0} already exists in the project. Do you want to replace it?", "Service area", "Choose IFC File to import to the Revit as a family.", "There is no AHUMAN software in this computer. You can download it on the website {0}. Do you want to download it?", "Choose an IFC file. After generation of the family you can save RFA file on the disk.", "Attention", "Info"};
        public static List<string> LangDE = new List<string>() { "Mandík IFC importieren", "Es importiert eine Geometrie aus der Datei, die im Software AHUMAN erstellt wurde.", "Ihre verwendete Version des Plugins {0}.", "Mandík AHUMAN öffnen", "Es öffnet die Software Mandík AHUMAN.", "Mandík Familie speichern", "Es setzt die Familie aus der IFC Datei um und speichert sie auf der Platte.", "Schließen Sie bitte den Editor der Familien {0} und wiederholen Sie das Verfahren.", "Die Familie {0} ist schon im Projekt vorhanden. Wollen Sie die Familie ersetzen?", "Service Bereich", "Wählen Sie die IFC Datei aus, als eine Familie ins Revit zu importieren.", "Sie haben wahrscheinlich keine Software AHUMAN zur Verfügung. Eine Instalation finden Sie auf der Webseite {0}. Wollen Sie die Instalation herunterladen?", "Wählen Sie bitte IFC Datei aus. Nach der Erstellung der Familie werden Sie auffordern RFA Datei auf der Platte zu speichern.", "Achtung", "Info" };
        /// <summary>
        /// The Russian list also has 15 entries, and its entries at indexes 2, 7, 8 and 11 keep the
        /// {0} placeholder.
        /// </summary>
        public static List<string> LangRU = new List<string>() { "Lorberia импортировать IFC", "Импортирует геометрию из файла IFC, созданного AHUMAN.", "Ваша версия pluginu {0}.", "Mandík открыть AHUMAN", "Откройте Mandík AHUMAN.", "Mandík сохранить семейство", "Преобразует семейство из файла IFC и сохраняет его на диск.", "Пожалуйста, закройте редактор семейств {0} и попробуйте еще раз.", "Семейство {0} в проекту существует. Хотите его заменить?", "Сервисное пространство", "Пожалуйста, выберите файл IFC, который вы хотите импортировать в Revit как Семейство.", "Возможно, вы не установили AHUMAN.Установочны файл надете по адресу {0}. Хотите скачать?", "Пожалуйста, выберите файл IFC. После создания семейства вам будет предложено сохранить файл RFA на диск.", "предосторожность", "информация" };
    }
}
