namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums
{
    /// <summary>
    /// Each member name, prefixed with '-', is the literal command-line switch, so renaming a
    /// member changes the accepted switch.
    /// </summary>
    enum CommandLine
    {
        /// <summary>
        /// Installa il programma SQLServer express localdb
        /// </summary>
        Install,
        /// <summary>
        /// Disinstalla un'istanza di sql express (installata o non con questo programma)
        /// </summary>
        Uninstall,
        /// <summary>
        /// Elimina tutti i database di un'istanza SQL dal server
        /// </summary>
        DetachDbs,
        /// <summary>
        /// Forza la scrittura dei file connectionStrings.config
        /// </summary>
        WriteConnectionStrings,
        /// <summary>
        /// Visualizza tutti i messaggi dell'installer in console (solo in fase di debug)
        /// </summary>
        Debug,
        /// <summary>
        /// Sposta i file di database nella cartella corretta per l'installazione
        /// </summary>
        MoveDbFiles,
        /// <summary>
        /// Collega i database di sql
        /// </summary>
        AttachDbs,
        /// <summary>
        /// Estrae i file di database dal pacchetto "sql_database.7z" (in fase di build viene messo a disposizone il pacchetto compresso)
        /// </summary>
        ExtractDbs,
        /// <summary>
        /// Has no description; parsed like any other switch.
        /// </summary>
        InitSql
    }
}
