/*
 * Supplies a fixed, multi-page questionnaire as JSON text. The whole document sits in one private
 * static string written with single quotes. GetJsonData turns those into double quotes and returns
 * the result, so callers get standard JSON. The layout is: pages hold groups and questions.
 * Questions carry type codes, visibility and read-only flags, validation rules, predefined
 * answers, current answers and forceQuestions links to other questions. The class keeps no other
 * state, and no call order is needed.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.Mock.PRA
{
    /// <summary>
    /// Static holder with one public accessor. The stored text is never handed out directly; it
    /// always passes through GetJsonData's quote conversion first.
    /// </summary>
    public static class NewPraJson
    {
        /// <summary>
        /// Returns the JSON text with every single quote replaced by a double quote. Each call
        /// builds a new string from the unchanged field, so callers may keep or change their copy
        /// without affecting later calls. The result carries the field's values exactly: JSON null
        /// literals, numbers and booleans come through unchanged, because they contain no quote
        /// characters.
        /// </summary>
        public static string GetJsonData()
        {
            // Strings are immutable, so working on this local never changes the field. Repeated
            // calls therefore all start from the same single-quoted source.
            string rawData = JSON;
            // Inside a C# verbatim literal a double quote must be written as two. The source text
            // uses single quotes, and this line converts all of them in one pass. The replacement
            // does not look at context. Any apostrophe inside a value would also become a double
            // quote and end that JSON string early. So text stored in the field must not contain a
            // single quote except as a delimiter.
            rawData = rawData.Replace("'", "\"");
            // The caller gets valid JSON only if the field's text is well formed once the quotes
            // are converted. No parsing or validation happens here.
            return rawData;
        }

        /// <summary>
        /// Single-quoted JSON source, converted by GetJsonData. Top level is a 'pages' array, and
        /// pageId values run 0, 2, 4 through 14 in steps of two. Each page lists 'groups' (groupId
        /// plus 'left' or 'right' position) and 'questions'. Each question's groupId points at one
        /// of its page's groups. Page 12 declares only group 2, and its single question uses
        /// groupId 2. The 'type' values are plain integer codes, such as 1, 2, 3, 5, 6, 7, 8, 9, 11
        /// and 13. Text fields mostly hold dotted key strings, but question 1200's text is the
        /// literal 'Vehicles'.
        /// </summary>
        private static string JSON = @"
{
  'pages': [
    {
      'pageId': 0,
      'title': 'PRA.MEMINFOPAGE',
      'groups': [
        {
          'groupId': 1,
          'title': 'PRA.MOVEINFOGROUP',
          'position': 'left'
        },
        {
          'groupId': 2,
          'title': 'PRA.MEMINFOGROUP',
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 0,
          'groupId': 1,
          'text': 'PRA.MOVETYPE',
          'type': 3,
          'hide': false,
          'isReadOnly': true,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'PO',
              'elementId': 2
            },
            {
              'isPage': false,
              'answer': 'PO',
              'elementId': 4
            },
            {
              'isPage': false,
              'answer': 'RE',
              'elementId': 6
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'PO',
              'text': 'PRAMOVETYPEDICT.POSTING'
            },
            {
              'answerId': 'RE',
              'text': 'PRAMOVETYPEDICT.RELEASE'
            }
          ],
          'answer': [
            {
              'answer': 'PO'
            }
          ]
        },
        {
          'questionId': 6,
          'groupId': 1,
          'text': 'PRA.YOS',
          'type': 8,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.YOSREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 5,
          'groupId': 1,
          'text': 'PRA.MOVENUMBER',
          'type': 1,
          'hide': false,
          'isReadOnly': true,
          'answer': [
            {
              'answer': 'F11223344'
            }
          ]
        },
        {
          'questionId': 10,
          'groupId': 1,
          'text': 'PRA.ORIGIN',
          'type': 1,
          'hide': false,
          'isReadOnly': true,
          'answer': [
            {
              'answer': 'Kingston, ON, CAN   '
            }
          ]
        },
        {
          'questionId': 15,
          'groupId': 1,
          'text': 'PRA.DESTINATION',
          'type': 1,
          'hide': false,
          'isReadOnly': true,
          'answer': [
            {
              'answer': 'Edmonton, AB, CAN   '
            }
          ]
        },
        {
          'questionId': 20,
          'groupId': 2,
          'text': 'PRA.FIRSTNAME',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.FIRSTNAMEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': 'Alex'
            }
          ]
        },
        {
          'questionId': 25,
          'groupId': 2,
          'text': 'PRA.MIDDLENAME',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 30,
          'groupId': 2,
          'text': 'PRA.LASTNAME',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.LASTNAMEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': 'Morgan'
            }
          ]
        },
        {
          'questionId': 40,
          'groupId': 2,
          'text': 'PRA.GENDER',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'predefinedAnswers': [
            {
              'answerId': 'MALE',
              'text': 'PRAGENDERDICT.MALE'
            },
            {
              'answerId': 'FEMALE',
              'text': 'PRAGENDERDICT.FEMALE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 35,
          'groupId': 2,
          'text': 'PRA.DOB',
          'type': 5,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonfuture',
              'value': 0,
              'message': 'PRAVALIDATION.NONFUTUREDATE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 45,
          'groupId': 2,
          'text': 'PRA.TIN',
          'description': 'PRA.TINTOOLTIP',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 50,
          'groupId': 2,
          'text': 'PRA.EMAIL',
          'type': 1,
          'hide': false,
          'isReadOnly': true,
          'answer': [
            {
              'answer': 'alex.morgan@mail.example'
            }
          ]
        },
        {
          'questionId': 55,
          'groupId': 2,
          'text': 'PRA.HOMEPHONE',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PHONEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 60,
          'groupId': 2,
          'text': 'PRA.WORKPHONE',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PHONEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 65,
          'groupId': 2,
          'text': 'PRA.MOBILEPHONE',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PHONEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 2,
          'groupId': 2,
          'text': 'PRA.ISFIRSTMOVE',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'defaultAnswer': [
            {
              'answer': 'false'
            }
          ],
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 3
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': 'false'
            }
          ]
        },
        {
          'questionId': 3,
          'groupId': 2,
          'text': 'PRA.LOCATEDINTHIRDLOC',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'defaultAnswer': [
            {
              'answer': 'false'
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': 'false'
            }
          ]
        },
        {
          'questionId': 4,
          'groupId': 2,
          'text': 'PRA.RESERVIST',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'defaultAnswer': [
            {
              'answer': 'false'
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': 'false'
            }
          ]
        }
      ]
    },
    {
      'pageId': 2,
      'title': 'PRA.SPOUSEINFOPAGE',
      'groups': [
        {
          'groupId': 1,
          'position': 'left'
        },
        {
          'groupId': 2,
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 200,
          'groupId': 1,
          'text': 'PRA.MARITALSTATUS',
          'type': 3,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 205
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 206
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 210
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 215
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 220
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 225
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 230
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 233
            },
            {
              'isPage': false,
              'answer': 'MARRIE',
              'elementId': 235
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 205
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 206
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 210
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 215
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 220
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 225
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 230
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 233
            },
            {
              'isPage': false,
              'answer': 'COMLAW',
              'elementId': 235
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.MARITALSTATUSREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'MARRIE',
              'text': 'PRAMARITALSTATUSDICT.MARRIED'
            },
            {
              'answerId': 'SINGLE',
              'text': 'PRAMARITALSTATUSDICT.SINGLE'
            },
            {
              'answerId': 'COMLAW',
              'text': 'PRAMARITALSTATUSDICT.COMLAW'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 205,
          'groupId': 1,
          'text': 'PRA.SPOUSERELOC',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 206,
          'groupId': 2,
          'text': 'PRA.DISCLOSURECONSENT',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 210,
          'groupId': 2,
          'text': 'PRA.FIRSTNAME',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.FIRSTNAMEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 215,
          'groupId': 2,
          'text': 'PRA.MIDDLENAME',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 220,
          'groupId': 2,
          'text': 'PRA.LASTNAME',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.LASTNAMEREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 225,
          'groupId': 2,
          'text': 'PRA.DOB',
          'type': 5,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonfuture',
              'value': 0,
              'message': 'PRAVALIDATION.NONFUTUREDATE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 230,
          'groupId': 2,
          'text': 'PRA.GENDER',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'predefinedAnswers': [
            {
              'answerId': 'MALE',
              'text': 'PRAGENDERDICT.MALE'
            },
            {
              'answerId': 'FEMALE',
              'text': 'PRAGENDERDICT.FEMALE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 233,
          'groupId': 2,
          'text': 'PRA.TIN',
          'description': 'PRA.TINTOOLTIP',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 235,
          'groupId': 2,
          'text': 'PRA.SERVICECOUPLE',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 240
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 240,
          'groupId': 2,
          'text': 'PRA.SPOUSEMOVENUMBER',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        }
      ]
    },
    {
      'pageId': 4,
      'title': 'PRA.DEPENDINFOPAGE',
      'groups': [
        {
          'groupId': 1,
          'position': 'left'
        },
        {
          'groupId': 2,
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 400,
          'groupId': 1,
          'text': 'PRA.HAVEDEPENDANTS',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 410
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 410,
          'groupId': 2,
          'text': 'PRA.DEPENDANTSLIST',
          'type': 6,
          'hide': true,
          'isReadOnly': false,
          'answer': []
        }
      ]
    },
    {
      'pageId': 6,
      'title': 'PRA.PRINCRESIDPAGE',
      'groups': [
        {
          'groupId': 1,
          'position': 'left'
        },
        {
          'groupId': 2,
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 600,
          'groupId': 1,
          'text': 'PRA.HOMEOWNERRENTER',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': '2',
              'elementId': 610
            },
            {
              'isPage': false,
              'answer': '2',
              'elementId': 630
            },
            {
              'isPage': false,
              'answer': '2',
              'elementId': 633
            },
            {
              'isPage': false,
              'answer': '2',
              'elementId': 634
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 635
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 640
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 645
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 650
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 653
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 655
            },
            {
              'isPage': false,
              'answer': '1',
              'elementId': 660
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': '1',
              'text': 'PRAHOMEOWNERRENTERDICT.HOMEOWNER'
            },
            {
              'answerId': '2',
              'text': 'PRAHOMEOWNERRENTERDICT.RENTER'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 605,
          'groupId': 2,
          'text': 'PRA.ADDRESS',
          'type': 11,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ADDRESSREQUIRED'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 610,
          'groupId': 2,
          'text': 'PRA.RENTERINTENTION',
          'type': 3,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.INTENTIONREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'C202',
              'text': 'PRARENTERINTENTIONDICT.TERMIL'
            },
            {
              'answerId': 'C203',
              'text': 'PRARENTERINTENTIONDICT.VACTMQ'
            },
            {
              'answerId': 'C204',
              'text': 'PRARENTERINTENTIONDICT.VACTSQ'
            },
            {
              'answerId': 'C201',
              'text': 'PRARENTERINTENTIONDICT.OTHER'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 630,
          'groupId': 2,
          'text': 'PRA.MONTHRENT',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.MONTHRENTREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 633,
          'groupId': 2,
          'text': 'PRA.NUMBEROFROOMS',
          'type': 8,
          'description': 'PRA.NUMBEROFROOMSTOOLTIP',
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.NUMBEROFROOMSREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 634,
          'groupId': 2,
          'text': 'PRA.OWNEDANDSOLD',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63440
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 670
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 6340
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 6345
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63410
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63420
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63430
            },
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63435
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 635,
          'groupId': 2,
          'text': 'PRA.HOMEOWNERINTENTION',
          'type': 3,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.INTENTIONREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'SELLPR',
              'text': 'PRAHOMEOWNERINTENTIONDICT.SELLPR'
            },
            {
              'answerId': 'ELCTNO',
              'text': 'PRAHOMEOWNERINTENTIONDICT.ELCTNO'
            },
            {
              'answerId': 'OTHER',
              'text': 'PRAHOMEOWNERINTENTIONDICT.OTHER'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 640,
          'groupId': 2,
          'text': 'PRA.NUMBEROFROOMS',
          'type': 8,
          'description': 'PRA.NUMBEROFROOMSTOOLTIP',
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.NUMBEROFROOMSREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 645,
          'groupId': 2,
          'text': 'PRA.ORIGINALPRICE',
          'type': 9,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ORIGINALPRICEREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 650,
          'groupId': 2,
          'text': 'PRA.REGISTEREDOWNERS',
          'type': 1,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REGISTEREDOWNERSREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 1500,
              'message': 'PRAVALIDATION.MAXLENGTH500'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 653,
          'groupId': 2,
          'text': 'PRA.ISCOOWNED',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 654
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 654,
          'groupId': 2,
          'text': 'PRA.PERCCOWNED',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PERCENTREQUIRED'
            },
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 655,
          'groupId': 2,
          'text': 'PRA.ISINCOMEPRODUCING',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 656
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 656,
          'groupId': 2,
          'text': 'PRA.OCCUPIEDPERC',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PERCENTREQUIRED'
            },
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 660,
          'groupId': 2,
          'text': 'PRA.LOTSIZEOVER',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 6601
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 6601,
          'groupId': 2,
          'text': 'PRA.NUMBERACRES',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.NUMBERACRESREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63440,
          'groupId': 2,
          'text': 'PRA.SOLDPROPADDRESS',
          'type': 11,
          'hide': true,
          'isReadOnly': true,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ADDRESSREQUIRED'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 670,
          'groupId': 2,
          'text': 'PRA.ORIGINALPRICE',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ORIGINALPRICEREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 6340,
          'groupId': 2,
          'text': 'PRA.REGISTEREDOWNERS',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REGISTEREDOWNERSREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 1500,
              'message': 'PRAVALIDATION.MAXLENGTH500'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 6345,
          'groupId': 2,
          'text': 'PRA.ISCOOWNED',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 685
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 685,
          'groupId': 2,
          'text': 'PRA.PERCCOWNED',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PERCENTREQUIRED'
            },
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63410,
          'groupId': 2,
          'text': 'PRA.ISINCOMEPRODUCING',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63411
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63411,
          'groupId': 2,
          'text': 'PRA.OCCUPIEDPERC',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PERCENTREQUIRED'
            },
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63420,
          'groupId': 2,
          'text': 'PRA.LOTSIZEOVER',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 63425
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63425,
          'groupId': 2,
          'text': 'PRA.NUMBERACRES',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.NUMBERACRESREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63430,
          'groupId': 2,
          'text': 'PRA.SELLPRICE',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.SELLPRICEREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 63435,
          'groupId': 2,
          'text': 'PRA.CLOSEDATE',
          'type': 5,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': null,
              'message': 'PRAVALIDATION.CLOSEDATEREQUIRED'
            },
            {
              'ruleName': 'nonfuture',
              'value': 0,
              'message': 'PRAVALIDATION.NONFUTUREDATE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        }
      ]
    },
    {
      'pageId': 8,
      'title': 'PRA.MAILADDRPAGE',
      'groups': [
        {
          'groupId': 1,
          'position': 'left'
        },
        {
          'groupId': 2,
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 800,
          'groupId': 1,
          'text': 'PRA.USEPRINCIPALADDR',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'false',
              'elementId': 805
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 805,
          'groupId': 2,
          'text': 'PRA.MAILINGADDR',
          'type': 11,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ADDRESSREQUIRED'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        }
      ]
    },
    {
      'pageId': 10,
      'title': 'PRA.DESTDETAILPAGE',
      'groups': [
        {
          'groupId': 1,
          'position': 'left'
        },
        {
          'groupId': 2,
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 1000,
          'groupId': 2,
          'text': 'PRA.DESTINTENTION',
          'type': 3,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'RETRES',
              'elementId': 101210
            },
            {
              'isPage': false,
              'answer': 'RETRES',
              'elementId': 101211
            },
            {
              'isPage': false,
              'answer': 'RETRES',
              'elementId': 101212
            },
            {
              'isPage': false,
              'answer': 'RETRES',
              'elementId': 101214
            },
            {
              'isPage': false,
              'answer': 'RETRES',
              'elementId': 101216
            },
            {
              'isPage': false,
              'answer': 'RETRES',
              'elementId': 1006
            },
            {
              'isPage': false,
              'answer': 'PURRES',
              'elementId': 101230
            },
            {
              'isPage': false,
              'answer': 'PURRES',
              'elementId': 101231
            },
            {
              'isPage': false,
              'answer': 'PURRES',
              'elementId': 101232
            },
            {
              'isPage': false,
              'answer': 'PURRES',
              'elementId': 101234
            },
            {
              'isPage': false,
              'answer': 'PURRES',
              'elementId': 101236
            },
            {
              'isPage': false,
              'answer': 'PURRES',
              'elementId': 1007
            },
            {
              'isPage': false,
              'answer': 'DESRES',
              'elementId': 1007
            },
            {
              'isPage': false,
              'answer': 'MQGHOU',
              'elementId': 1007
            },
            {
              'isPage': false,
              'answer': 'RENT',
              'elementId': 101221
            },
            {
              'isPage': false,
              'answer': 'RENT',
              'elementId': 101222
            },
            {
              'isPage': false,
              'answer': 'RENT',
              'elementId': 1007
            },
            {
              'isPage': false,
              'answer': 'APLSQ',
              'elementId': 1007
            },
            {
              'isPage': false,
              'answer': 'UNDECI',
              'elementId': 1001
            },
            {
              'isPage': false,
              'answer': 'UNDECI',
              'elementId': 1007
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.INTENTIONREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'PURRES',
              'text': 'PRADESTINTENTIONDICT.PURCHASERES'
            },
            {
              'answerId': 'DESRES',
              'text': 'PRADESTINTENTIONDICT.DESIGNATEDRES'
            },
            {
              'answerId': 'MQGHOU',
              'text': 'PRADESTINTENTIONDICT.MQGOVTHOUSING'
            },
            {
              'answerId': 'RETRES',
              'text': 'PRADESTINTENTIONDICT.RETURNPREVOWNED'
            },
            {
              'answerId': 'RENT',
              'text': 'PRADESTINTENTIONDICT.RENTPROP'
            },
            {
              'answerId': 'APLSQ',
              'text': 'PRADESTINTENTIONDICT.APPLYSQ'
            },
            {
              'answerId': 'UNDECI',
              'text': 'PRADESTINTENTIONDICT.OTHER'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1001,
          'groupId': 2,
          'text': 'PRA.DESTDESCRIPTION',
          'type': 1,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.DESTDESCRIPTIONREQUIRED'
            },
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1006,
          'groupId': 2,
          'text': 'PRA.DESTADDRESS',
          'type': 11,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ADDRESSREQUIRED'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1007,
          'groupId': 2,
          'text': 'PRA.DESTADDRESS',
          'type': 13,
          'hide': true,
          'isReadOnly': false,
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101221,
          'groupId': 2,
          'text': 'PRA.MONTHRENT',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101222,
          'groupId': 2,
          'text': 'PRA.ISCORENTED',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101210,
          'groupId': 2,
          'text': 'PRA.PURCHPRICE',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PURCHPRICEREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101211,
          'groupId': 2,
          'text': 'PRA.CLOSEDATE',
          'type': 5,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': null,
              'message': 'PRAVALIDATION.CLOSEDATEREQUIRED'
            },
            {
              'ruleName': 'nonfuture',
              'value': 0,
              'message': 'PRAVALIDATION.NONFUTUREDATE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101212,
          'groupId': 2,
          'text': 'PRA.ISCOOWNED',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 101213
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101213,
          'groupId': 2,
          'text': 'PRA.PERCCOWNED',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PERCENTREQUIRED'
            },
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101214,
          'groupId': 2,
          'text': 'PRA.ISINCOMEPRODUCING',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 101215
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101215,
          'groupId': 2,
          'text': 'PRA.OCCUPIEDPERC',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.PERCENTREQUIRED'
            },
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101216,
          'groupId': 2,
          'text': 'PRA.LOTSIZEOVER',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 101217
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101217,
          'groupId': 2,
          'text': 'PRA.NUMBERACRES',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.NUMBERACRESREQUIRED'
            },
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101230,
          'groupId': 2,
          'text': 'PRA.PURCHPRICE',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101231,
          'groupId': 2,
          'text': 'PRA.CLOSEDATE',
          'type': 5,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonfuture',
              'value': 0,
              'message': 'PRAVALIDATION.NONFUTUREDATE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101232,
          'groupId': 2,
          'text': 'PRA.ISCOOWNED',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 101233
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101233,
          'groupId': 2,
          'text': 'PRA.PERCCOWNED',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101234,
          'groupId': 2,
          'text': 'PRA.ISINCOMEPRODUCING',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 101235
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101235,
          'groupId': 2,
          'text': 'PRA.OCCUPIEDPERC',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'percentage',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVEPERCENT'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101236,
          'groupId': 2,
          'text': 'PRA.LOTSIZEOVER',
          'type': 2,
          'hide': true,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 101237
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 101237,
          'groupId': 2,
          'text': 'PRA.NUMBERACRES',
          'type': 9,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        }
      ]
    },
    {
      'pageId': 12,
      'title': 'PRA.VEHICLEINFORPAGE',
      'groups': [
        {
          'groupId': 2,
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 1200,
          'groupId': 2,
          'text': 'Vehicles',
          'type': 7,
          'hide': false,
          'isReadOnly': false,
          'answer': []
        }
      ]
    },
    {
      'pageId': 14,
      'title': 'PRA.MISCELLANRPAGE',
      'groups': [
        {
          'groupId': 1,
          'title': 'PRA.LOCATIONLTSGROUP',
          'position': 'left'
        },
        {
          'groupId': 2,
          'title': 'PRA.PETSINFOGROUP',
          'position': 'right'
        }
      ],
      'questions': [
        {
          'questionId': 1400,
          'groupId': 1,
          'text': 'PRA.LONGTERMSTORAGE',
          'type': 2,
          'hide': false,
          'isReadOnly': false,
          'forceQuestions': [
            {
              'isPage': false,
              'answer': 'true',
              'elementId': 1405
            }
          ],
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.REPLYREQUIRED'
            }
          ],
          'predefinedAnswers': [
            {
              'answerId': 'true',
              'text': 'PRA.YESLBL'
            },
            {
              'answerId': 'false',
              'text': 'PRA.NOLBL'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1405,
          'groupId': 1,
          'text': 'PRA.LONGTERMSTORAGE',
          'type': 11,
          'hide': true,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'required',
              'value': 0,
              'message': 'PRAVALIDATION.ADDRESSREQUIRED'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1435,
          'groupId': 2,
          'text': 'PRA.PETSNUMBER',
          'type': 8,
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'nonnegative',
              'value': 0,
              'message': 'PRAVALIDATION.NONNEGATIVE'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1445,
          'groupId': 2,
          'text': 'PRA.PETSTYPE',
          'type': 1,
          'description': 'PRA.PETSTYPETOOLTIP',
          'hide': false,
          'isReadOnly': false,
          'validationRules': [
            {
              'ruleName': 'maxlength',
              'value': 50,
              'message': 'PRAVALIDATION.MAXLENGTH50'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        },
        {
          'questionId': 1440,
          'groupId': 2,
          'text': 'PRA.PETSTRAVELMETHOD',
          'type': 3,
          'hide': false,
          'isReadOnly': false,
          'predefinedAnswers': [
            {
              'answerId': 'DRIVIN',
              'text': 'PRAPETSTRAVELMETHODDICT.DRIVIN'
            },
            {
              'answerId': 'FLYING',
              'text': 'PRAPETSTRAVELMETHODDICT.FLYING'
            }
          ],
          'answer': [
            {
              'answer': null
            }
          ]
        }
      ]
    }
  ]
}
        ";
    }
}
