using System;

namespace PluginKernel.Extensions
{
    /// <summary>
    /// Класс методов расширения <see cref="Guid"/>
    /// </summary>
    public static class GuidExtensions
    {
        /// <summary>
        /// Преобразует Guid в Int32 
        /// </summary>
        /// <param name="value">Экземпляр Guid</param>
        /// <returns>Оконечное число</returns>
        public static int ToInt32(this Guid value)
        {
            // The result is the absolute value of the Guid's hash code, so it is never negative,
            // but two different Guids can give the same number.
            return Math.Abs(value.GetHashCode());
        }
    }
}
