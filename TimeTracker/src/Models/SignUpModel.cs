/*
 * Holds the data gathered during sign-up: the user's details, an hourly rate kept as text, and
 * collections of clients and projects, each project naming its client by text. Clients and
 * Projects raise a change notification through Caliburn.Micro's PropertyChangedBase when they are
 * replaced. UserData and HourlyRate only store the new value. Each setter skips the assignment
 * when the incoming value equals the current one.
 */
using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using TimeTracker.API;

namespace TimeTracker.Models
{
    public class SignUpModel : PropertyChangedBase
    {
        SignUpArgs _userData;
        string _hourlyRate;
        ObservableCollection<SignUpClientModel> _clients;
        ObservableCollection<SignUpProjectModel> _projects;
        

        /// <summary>
        /// Compares with SignUpArgs' Equals, so a value that counts as equal leaves the field
        /// unchanged.
        /// </summary>
        public SignUpArgs UserData
        {
            get => _userData;
            set
            {
                if (Equals(_userData, value))
                {
                    return;
                }

                _userData = value;
            }
        }

        /// <summary>
        /// Kept as the raw entered text, not a number. The ordinal comparison is case-sensitive,
        /// and null equals null.
        /// </summary>
        public string HourlyRate
        {
            get => _hourlyRate;
            set
            {
                if (string.Equals(_hourlyRate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _hourlyRate = value;
            }
        }

        /// <summary>
        /// The comparison is by reference, so assigning the same collection instance is a no-op.
        /// Adding or removing items notifies through the collection itself, not through this
        /// property.
        /// </summary>
        public ObservableCollection<SignUpClientModel> Clients
        {
            get => _clients;
            set
            {
                if (Equals(Clients, value))
                {
                    return;
                }

                _clients = value;
                NotifyOfPropertyChange(() => Clients);
            }
        }

        /// <summary>
        /// As with Clients, only a different instance triggers the Projects notification.
        /// </summary>
        public ObservableCollection<SignUpProjectModel> Projects
        {
            get => _projects;
            set
            {
                if (Equals(Projects, value))
                {
                    return;
                }

                _projects = value;
                NotifyOfPropertyChange(() => Projects);
            }
        }
        
        public SignUpModel()
        {
         
        }
    }

    public class SignUpProjectModel : PropertyChangedBase
    {
        string _clientName;
        string _projectName;

        /// <summary>
        /// Links a project to its client by name, not by reference.
        /// </summary>
        public string ClientName
        {
            get => _clientName;
            set
            {
                if (string.Equals(_clientName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _clientName = value;
                NotifyOfPropertyChange(() => ClientName);
            }
        }

        public string ProjectName
        {
            get => _projectName;
            set
            {
                if (string.Equals(_projectName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }
    }
}
