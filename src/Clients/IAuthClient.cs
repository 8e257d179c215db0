using Clients.EvbeNor.Models;
using System;

namespace Clients.EvbeNor.Clients
{
    /// <summary>
    /// Клиент работы с подключением.
    /// </summary>
    public interface IAuthClient
    {
        /// <summary>
        /// Выполнить подключение.
        /// </summary>
        /// <param name="pluginIps">Список IP-адресов плагина.</param>
        /// <param name="pluginPort">Порт внутреннего API плагина.</param>
        /// <param name="pluginVersion">Версия плагина.</param>
        /// <param name="isMainTerminal">Являемся ли мы главным терминалом.</param>
        ConnectResponse Connect(string[] pluginIps, int pluginPort, Version pluginVersion, bool isMainTerminal);

        /// <summary>
        /// Отправить уведомление об отключении.
        /// </summary>
        /// <param name="exception">Ошибка приведшая к завершению работы.</param>
        bool Disconnect(Exception exception = null);
    }
}
