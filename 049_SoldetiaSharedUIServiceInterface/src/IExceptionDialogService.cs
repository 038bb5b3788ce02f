/*
 * Declares an IService for exception dialogs. Two ShowDialog overloads take the exception either
 * as an Exception or as a string and return nothing. The two communication variants take an
 * Exception and return an ExceptionDialogResult.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;
using System;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IExceptionDialogService : IService
    {
        #region Methods
        void ShowDialog(string title, string description, Exception exception);
        void ShowDialog(string title, string description, string exception);
        ExceptionDialogResult ShowCommunicationExceptionDialog(string title, string description, Exception exception);
        ExceptionDialogResult ShowCancelableCommunicationExceptionDialog(string title, string description, Exception exception);
        #endregion
    }
}
