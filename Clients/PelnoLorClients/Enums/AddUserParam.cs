namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// Возможные параметры для запроса на создание пользователя
    /// </summary>
    public enum AddUserParam
    {
        /// <summary>
        /// Доступные значения: Male, Female, пустое значение. Добавить пол пользователю возможности, как и обнобить, нет. Используйте пустое значение для отправки запроса.
        /// </summary>
        sex,

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        first_name,

        /// <summary>
        /// Фамилия пользователя.
        /// </summary>
        last_name,

        /// <summary>
        /// Отчество пользователя.
        /// </summary>
        middle_name,

        /// <summary>
        /// Дата рождения в формате YYYY-MM-DD, другие форматы не поддерживаются. Дата не может быть позднее текущей.
        /// </summary>
        birth_date
    }
}
