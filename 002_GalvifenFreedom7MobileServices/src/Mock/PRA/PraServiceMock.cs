/*
 * Serves PRA data without a backend. GetPra waits 700 ms and returns a new Pra that echoes the
 * requested move id, with its Value filled from a JSON source. ExtractPages turns a Pra's Value
 * string into PraPages through Json.NET, so a caller normally gets a Pra first and then passes it
 * to ExtractPages. CheckSPdata reports success for any input. PraTestJson exposes a sample
 * questionnaire string of pages, questions, predefined answers and conditional follow-up
 * questions.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.Mock.PRA
{
    /// <summary>
    /// Keeps no state between calls. Every Pra it returns is built anew, and parsing depends only
    /// on the Value string of the Pra passed in.
    /// </summary>
    public class PraServiceMock : IPraService
    {
        /// <summary>
        /// moveId is copied into the result unchanged. MoveType is always "Posting" and Submited
        /// always true, so every move id yields a PRA that reads as already submitted.
        /// </summary>
        public async Task<DTO.PRA.Pra> GetPra(int moveId)
        {
            // Pauses 700 ms before the result is built. No cancellation token is taken, so a
            // caller always waits the full delay.
            await Task.Delay(700);
            // Task.FromResult wraps an object that is already built, so this await finishes at
            // once and the Task.Delay above is the only real wait. Each call creates a new Pra,
            // and its Value is fetched again every time.
            return await Task.FromResult(
                new DTO.PRA.Pra
                {
                    MoveId = moveId,
                    MoveType = "Posting",
                    Submited = true,
                    Value = NewPraJson.GetJsonData()
                }
            );
        }

        /// <summary>
        /// The method is not async. A null pra, or an exception from JsonConvert, is therefore
        /// thrown when the method is called rather than being stored in the returned Task.
        /// </summary>
        public Task<PraPages> ExtractPages(DTO.PRA.Pra pra)
        {
            // Json.NET maps JSON properties onto PraPages members by name and by default ignores
            // properties with no matching member. A null Value makes DeserializeObject throw
            // ArgumentNullException. The whole result is built before being wrapped in an
            // already-completed task.
            return Task.FromResult(JsonConvert.DeserializeObject<PraPages>(pra.Value));
        }

        public Task SendDraft(DTO.PRA.Pra pra, PraPages praPages)
        {
            throw new NotImplementedException();
        }

        public Task Submit(DTO.PRA.Pra pra, PraPages praPages)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Accepts any pages, including null, and reports true without inspecting them, so any flow
        /// gated on this check always proceeds.
        /// </summary>
        public Task<bool> CheckSPdata(PraPages praPages)
        {
            // Task.FromResult returns an already-completed task, so awaiting this check never
            // yields.
            return Task.FromResult(true);
        }

        public Task<MediaPresentationPageModel> GetConsentInfo()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Holds a sample questionnaire as a static JSON string with a top-level Pages array. Each page
    /// has PageId, Title and Questions. Each question has QuestionId, Text, IsReadOnly, Type and
    /// Hidden, and optionally Answer, Description, PredefinedAnswers and ForceQuestions. Type codes
    /// follow the list written inside the data itself, e.g. 2 for radio buttons and 8 for numbers.
    /// Read-only questions on the first page carry a prefilled Answer, such as the move number.
    /// </summary>
    public static class PraTestJson
    {
        /// <summary>
        /// Returns the same static string instance on every call. Strings are immutable, so no
        /// caller can alter the sample seen by others.
        /// </summary>
        public static string GetJsonData()
        {
            // Question ids follow PageId times 100 plus steps of 5, e.g. page 6 uses 600 to 660
            // and page 14 uses 1400 to 1440; page 0 uses 0 to 65. Page ids run 0, 2, 4 up to 14.
            // Page 12 is the one place where Answer holds an array of objects (intention,
            // province, model) rather than a string, which fits its Type 7 vehicle list.
            return Json;
        }

        /// <summary>
        /// This is a verbatim string, so a double quote inside it would have to be doubled; the
        /// data uses single quotes instead. The // lines inside are comment text within the data,
        /// which Json.NET's reader tolerates but strict JSON parsers reject. Each ForceQuestions
        /// entry pairs an AnswerId with a target QuestionId. For example, on page 6, answering
        /// question 600 with 2 (Renter) reveals 630, Monthly rent, while 1 (Homeowner) reveals 635
        /// through 660. Chains nest: on page 2, answer 1 to 200 reveals 205, and answer 1 to 205
        /// reveals 210 through 230. Every question here is listed with Hidden false.
        /// </summary>
        static string Json =
@"{'Pages': [
        {
            'PageId': 0,
            'Title': 'Member information',
            'Questions': [
                {
                    //Mandatory attribute
                    'QuestionId': 0,
                    'Text': 'Move Type',
                    //true if readonly prepopulated field (for example, email or Move Type)
                    'IsReadOnly': true,
                    //Supports following types: 
                    //Text = 1,
                    //RadioButton = 2,
                    //DropdownList = 3,
                    //CheckboxList = 4,
                    //Date = 5,
                    //ListOfDependants = 6,
                    //ListOfVehicles = 7,
                    //Number = 8
                    'Type': 1,
                    //if true, this question will be hidden by default and appear by condition from ForceQuestion field
                    'Hidden': false,
                    //for all questions for default value just populate this field
                    'Answer': 'Regular'
                },
                {
                    'QuestionId': 5,
                    'Text': 'Move Number',
                    'IsReadOnly': true,
                    'Type': 1,
                    'Hidden': false,
                    'Answer': 'MV 201704228'
                },
                {
                    'QuestionId': 10,
                    'Text': 'Origin Location',
                    'IsReadOnly': true,
                    'Type': 1,
                    'Hidden': false,
                    'Answer': 'Halifax, NS, CA'
                },
                {
                    'QuestionId': 15,
                    'Text': 'Destination Location',
                    'IsReadOnly': true,
                    'Type': 1,
                    'Hidden': false,
                    'Answer': 'Victoria, BC, CA'
                },
                {
                    'QuestionId': 20,
                    'Text': 'First Name',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false,
                    'Description': 'description for First Name description for First Name description for First Name description for First Name'
                },
                {
                    'QuestionId': 25,
                    'Text': 'Middle Name',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 30,
                    'Text': 'Last Name',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 35,
                    'Text': 'Date of Birth (DOB)',
                    'IsReadOnly': false,
                    'Type': 5,
                    'Hidden': false
                },
                {
                    'QuestionId': 40,
                    'Text': 'Gender',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    //for radiobuttons, dropdowns, i.e. any fields suggesting multiple options
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Male'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'Female'
                        }
                    ]
                },
                {
                    'QuestionId': 45,
                    'Text': 'Years of service',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 50,
                    'Text': 'Email Address',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 55,
                    'Text': 'Home Phone #',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 60,
                    'Text': 'Work Phone #',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 65,
                    'Text': 'Mobile Phone #',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                }
            ]
        },
        {
            'PageId': 2,
            'Title': 'Spouse information',
            'Questions': [
                {
                    'QuestionId': 200,
                    'Text': 'What is your marital status',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Married'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'Single'
                        }
                    ],
                    //Means: if answer for question is 1 (Married), Question with Id 205 will appear
                    'ForceQuestions': [
                        {
                            'Answer': 1,
                            'ElementId': 205
                        }
                    ]
                },
                {
                    'QuestionId': 205,
                    'Text': 'Is your spouse relocating with you?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ],
                    //Means: if answer for question is 1 (Yes), Questions with Id 210,215,220,225,230 will appear
                    'ForceQuestions': [
                        {
                            'Answer': 1,
                            'ElementId': 210
                        },
                        {
                            'Answer': 1,
                            'ElementId': 215
                        },
                        {
                            'Answer': 1,
                            'ElementId': 220
                        },
                        {
                            'Answer': 1,
                            'ElementId': 225
                        },
                        {
                            'Answer': 1,
                            'ElementId': 230
                        }
                    ]
                },
                {
                    'QuestionId': 210,
                    'Text': 'First Name',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 215,
                    'Text': 'Middle Name',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 220,
                    'Text': 'Last Name',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 225,
                    'Text': 'Date of Birth (DOB)',
                    'IsReadOnly': false,
                    'Type': 5,
                    'Hidden': false
                },
                {
                    'QuestionId': 230,
                    'Text': 'Gender',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Male'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'Female'
                        }
                    ]
                }
            ]
        },
        {
            'PageId': 4,
            'Title': 'Dependants information',
            'Questions': [
                {
                    'QuestionId': 400,
                    'Text': 'Do you have any dependants?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ],
                    'ForceQuestions': [
                        {
                            'Answer': 1,
                            'ElementId': 405
                        }
                    ]
                },
                {
                    'QuestionId': 405,
                    'Text': 'Are your dependants relocating with you?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ],
                    'ForceQuestions': [
                        {
                            'Answer': 1,
                            'ElementId': 410
                        }
                    ]
                },
                {
                    'QuestionId': 410,
                    'Text': 'Dependants',
                    'IsReadOnly': false,
                    'Type': 6,
                    'Hidden': false
                }
            ]
        },
        {
            'PageId': 6,
            'Title': 'Principal residence',
            'Questions': [
                {
                    'QuestionId': 600,
                    'Text': 'Are you Homeowner or Renter?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Homeowner'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'Renter'
                        }
                    ],
                    'ForceQuestions': [
                        {
                            'Answer': 2,
                            'ElementId': 630
                        },
                        {
                            'Answer': 1,
                            'ElementId': 635
                        },
                        {
                            'Answer': 1,
                            'ElementId': 640
                        },
                        {
                            'Answer': 1,
                            'ElementId': 645
                        },
                        {
                            'Answer': 1,
                            'ElementId': 650
                        },
                        {
                            'Answer': 1,
                            'ElementId': 655
                        },
                        {
                            'Answer': 1,
                            'ElementId': 660
                        }
                    ]
                },
                {
                    'QuestionId': 605,
                    'Text': 'Address',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 610,
                    'Text': 'City',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 615,
                    'Text': 'Province/State',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 620,
                    'Text': 'Postal Code/Zip Code',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 625,
                    'Text': 'Country',
                    'IsReadOnly': false,
                    'Type': 3,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Canada'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'US'
                        }
                    ]
                },
                {
                    'QuestionId': 630,
                    'Text': 'Monthly rent',
                    'IsReadOnly': false,
                    'Type': 8,
                    'Hidden': false
                },
                {
                    'QuestionId': 635,
                    'Text': 'Intention',
                    'IsReadOnly': false,
                    'Type': 3,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Sell'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'Elect not to sell'
                        },
                        {
                            'AnswerId': 3,
                            'Text': 'Terminate lease'
                        }
                    ]
                },
                {
                    'QuestionId': 640,
                    'Text': 'Number of rooms',
                    'IsReadOnly': false,
                    'Type': 8,
                    'Hidden': false
                },
                {
                    'QuestionId': 645,
                    'Text': 'Original Purchase Price',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 650,
                    'Text': 'Name of registered owners',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 655,
                    'Text': 'Income Producing?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ]
                },
                {
                    'QuestionId': 660,
                    'Text': 'Lot size over 1.25 acres',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ]
                }
            ]
        },
        {
            'PageId': 8,
            'Title': 'Mailing Address',
            'Questions': [
                {
                    'QuestionId': 800,
                    'Text': 'Same as Principal Address?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ],
                    'ForceQuestions': [
                        {
                            'Answer': 2,
                            'ElementId': 805
                        },
                        {
                            'Answer': 2,
                            'ElementId': 810
                        },
                        {
                            'Answer': 2,
                            'ElementId': 815
                        },
                        {
                            'Answer': 2,
                            'ElementId': 820
                        },
                        {
                            'Answer': 2,
                            'ElementId': 825
                        }
                    ]
                },
                {
                    'QuestionId': 805,
                    'Text': 'Address',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 810,
                    'Text': 'City',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 815,
                    'Text': 'Province/State',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 820,
                    'Text': 'Postal Code/Zip Code',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 825,
                    'Text': 'Country',
                    'IsReadOnly': false,
                    'Type': 3,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Canada'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'US'
                        }
                    ]
                }
            ]
        },
        {
            'PageId': 10,
            'Title': 'Destination Address',
            'Questions': [
                {
                    'QuestionId': 1000,
                    'Text': 'Do you already have Destination Address?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ],
                    'ForceQuestions': [
                        {
                            'Answer': 1,
                            'ElementId': 1005
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1010
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1015
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1020
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1025
                        }
                    ]
                },
                {
                    'QuestionId': 1005,
                    'Text': 'Address',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1010,
                    'Text': 'City',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1015,
                    'Text': 'Province/State',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1020,
                    'Text': 'Postal Code/Zip Code',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1025,
                    'Text': 'Country',
                    'IsReadOnly': false,
                    'Type': 3,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Canada'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'US'
                        }
                    ]
                }
            ]
        },
        {
            'PageId': 12,
            'Title': 'Vehicles information',
            'Questions': [
                {
                    'QuestionId': 1200,
                    'Answer': [
                        {
                            'intention': 1,
                            'province': '',
                            'model': ''
                        }
                    ],
                    'Text': 'Vehicles',
                    'IsReadOnly': false,
                    'Type': 7,
                    'Hidden': false
                }
            ]
        },
        {
            'PageId': 14,
            'Title': 'Miscellaneous',
            'Questions': [
                {
                    'QuestionId': 1400,
                    'Text': 'Any HG&E in ALBETIA LTS?',
                    'IsReadOnly': false,
                    'Type': 2,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Yes'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'No'
                        }
                    ],
                    'ForceQuestions': [
                        {
                            'Answer': 1,
                            'ElementId': 1405
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1410
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1415
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1420
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1425
                        },
                        {
                            'Answer': 1,
                            'ElementId': 1430
                        }
                    ]
                },
                {
                    'QuestionId': 1405,
                    'Text': 'Address',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1410,
                    'Text': 'City',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1415,
                    'Text': 'Province/State',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1420,
                    'Text': 'Postal Code/Zip Code',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1425,
                    'Text': 'Country',
                    'IsReadOnly': false,
                    'Type': 3,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Canada'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'US'
                        }
                    ]
                },
                {
                    'QuestionId': 1430,
                    'Text': 'Year HG&E was placed in ALBETIA LTS',
                    'IsReadOnly': false,
                    'Type': 1,
                    'Hidden': false
                },
                {
                    'QuestionId': 1435,
                    'Text': 'Number of pets relocating',
                    'IsReadOnly': false,
                    'Type': 8,
                    'Hidden': false
                },
                {
                    'QuestionId': 1440,
                    'Text': 'Method of pets travel',
                    'IsReadOnly': false,
                    'Type': 3,
                    'Hidden': false,
                    'PredefinedAnswers': [
                        {
                            'AnswerId': 1,
                            'Text': 'Commercial shipment'
                        },
                        {
                            'AnswerId': 2,
                            'Text': 'Travel via PMV'
                        }
                    ]
                }
            ]
        }
    ]
}";
    }
}
